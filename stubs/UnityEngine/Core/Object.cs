// Stand-in for the Unity engine: UnityEngine.Object (identity, destroyed == null, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        /// <summary>
        /// Instance IDs in this stub count up from 1 for every object, assets and runtime objects
        /// alike, whereas Unity gives objects created at runtime negative IDs.
        /// </summary>
        int instanceId = ++nextId;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return instanceId; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Destroy takes effect at the end of the current frame (EngineHost.Step).
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !EngineHost.destroyQueue.Contains(obj)) EngineHost.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) EngineHost.DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) EngineHost.DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        // The first component of that type on an object active in the hierarchy.
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in EngineHost.components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
            return null;
        }

        // Every component of that type on objects active in the hierarchy.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Component c in EngineHost.components)
                if (!c.m_Destroyed && c is T t && c.gameObject.activeInHierarchy) list.Add(t);
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        // Clones a whole GameObject hierarchy with its components' serialized fields; references to objects
        // inside the cloned hierarchy point to their clones. Other objects (assets) are copied field by field.
        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Serial.New(original.GetType());
                Serial.CopyFields(original, copy, null, 0);
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var actives = new List<KeyValuePair<GameObject, bool>>();
            GameObject root = CloneTree(src, null, map, actives);
            root.m_Name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform))
                {
                    Serial.CopyFields(sc, pair.Value, map, 0);
                    if (sc is Behaviour sb) ((Behaviour)pair.Value).m_Enabled = sb.m_Enabled;
                }
            Transform t = root.transform;
            if (parent != null) t.SetParent(parent, false);
            else
            {
                t.localPosition = src.transform.position;
                t.localRotation = src.transform.rotation;
                t.localScale = src.transform.lossyScale;
            }
            foreach (var pair in actives) if (pair.Key != root) pair.Key.m_ActiveSelf = pair.Value;
            root.SetActive(src.activeSelf);
            return original is GameObject ? root : map[original];
        }

        // Built with every object inactive, so no Awake/OnEnable runs until the root is activated.
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, bool>> actives)
        {
            var go = new GameObject(src.name, false);
            go.m_ActiveSelf = false;
            actives.Add(new KeyValuePair<GameObject, bool>(go, src.m_ActiveSelf));
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            foreach (Component c in src.components.ToArray())
            {
                if (c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Transform st)
                {
                    var nt = (Transform)nc;
                    nt.localPosition = st.localPosition;
                    nt.localRotation = st.localRotation;
                    nt.localScale = st.localScale;
                    if (st is RectTransform sr) RectTransform.CopyRect(sr, (RectTransform)nt);
                    go.transform = nt;
                }
                map[c] = nc;
                go.Attach(nc);
            }
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Transform child in src.transform.children.ToArray())
                CloneTree(child.gameObject, go.transform, map, actives);
            return go;
        }
    }
}
