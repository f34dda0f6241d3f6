// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool dontDestroy;

        /// <summary>
        /// Any string is kept as the tag in this stub, unlike Unity, which throws when the tag
        /// being set is not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as the layer in this stub, while Unity rejects a layer outside 0 to 31
        /// with an error.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool withTransform)
        {
            m_Name = name;
            EngineHost.gameObjects.Add(this);
            if (withTransform) Attach(new Transform());
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                if (transform != null && transform != t)
                {
                    // A RectTransform replaces the plain Transform, keeping its place in the hierarchy.
                    Transform old = transform;
                    t.localPosition = old.localPosition;
                    t.localRotation = old.localRotation;
                    t.localScale = old.localScale;
                    t.parentT = old.parentT;
                    if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = t;
                    foreach (Transform ch in old.children) { ch.parentT = t; t.children.Add(ch); }
                    components.Remove(old);
                    old.m_Destroyed = true;
                    EngineHost.components.Remove(old);
                }
                transform = t;
                components.Insert(0, t);
            }
            else components.Add(c);
            EngineHost.components.Add(c);
            if (activeInHierarchy) EngineHost.Activate(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (Type req in RequiredTypes(type))
                if (GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            Serial.FillDefaults(c, 0);
            Attach(c);
            return c;
        }

        static IEnumerable<Type> RequiredTypes(Type type)
        {
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (FieldInfo f in a.GetType().GetFields())
                    if (f.FieldType == typeof(Type) && f.GetValue(a) is Type t) yield return t;
            }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Collect<T>(false, false).ToArray(); }

        public T GetComponentInChildren<T>()
        {
            List<T> all = Collect<T>(true, false);
            return all.Count > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive).ToArray(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is Component c) return (T)(object)c;
            return default(T);
        }

        // Own components, then children depth-first; inactive objects skipped unless asked for.
        List<T> Collect<T>(bool children, bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, list, children, includeInactive);
            return list;
        }

        static void Collect<T>(GameObject go, List<T> list, bool children, bool includeInactive)
        {
            if (children && !includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (!c.m_Destroyed && c is T t) list.Add(t);
            if (children)
                foreach (Transform ch in go.transform.children) Collect(ch.gameObject, list, true, includeInactive);
        }
    }

    public class Component : Object
    {
        internal bool awoken, on, started;

        internal GameObject m_GameObject;

        // As in Unity, a destroyed component's object can't be reached any more.
        public GameObject gameObject
        {
            get { if (m_Destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it."); return m_GameObject; }
            internal set { m_GameObject = value; }
        }
        public Transform transform { get { return gameObject.transform; } }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                if (m_Destroyed || !gameObject.activeInHierarchy) return;
                if (value) EngineHost.Activate(this);
                else EngineHost.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return on; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, null);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in EngineHost.coroutines)
                if (co.owner == this && co.methodName == methodName) co.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (routine.owner == this) routine.done = true;
        }

        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, Type.EmptyTypes);
            if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = m, due = Time.time + time });
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Serial.New(type);
            Serial.FillDefaults(so, 0);
            EngineHost.Call(so, "Awake");
            EngineHost.Call(so, "OnEnable");
            return so;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitFor;
        internal bool done;
    }
}
