// Stand-in for the Unity engine: the host's side (frame step, input, scenes) and the lifecycle that Unity runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static HashSet<long> overlaps = new HashSet<long>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float due;
            public int frame = Time.frameCount;
        }

        // ---- host API ----

        public static void RegisterScene(string name, Action build) { SceneManager.builds.Add(new KeyValuePair<string, Action>(name, build)); }

        public static void Step(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            // The step is not capped here, while Unity limits deltaTime to Time.maximumDeltaTime.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;
            foreach (Component c in components.ToArray())
            {
                if (c is AudioSource a) a.Advance(Time.unscaledDeltaTime);
                else if (c is Playables.PlayableDirector d) d.Advance(Time.deltaTime);
            }
            RunStarts();
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && b.on && b.started && !b.m_Destroyed) Call(b, "Update");
            RunCoroutines();
            RunInvokes();
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            // Trigger messages come after Update, coroutines and tweens of the same frame. In
            // Unity they are sent during the physics step, before Update.
            CheckTriggers();
            Object[] doomed = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in doomed) Object.DestroyImmediate(o);
            SceneManager.LoadPending();
            components.RemoveAll(c => c.m_Destroyed);
            gameObjects.RemoveAll(g => g.m_Destroyed);
            Array.Clear(Input.mouseDown, 0, Input.mouseDown.Length);
            Array.Clear(Input.mouseUp, 0, Input.mouseUp.Length);
            Input.keysDown.Clear();
        }

        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

        public static void PressMouse(int button)
        {
            Input.mouseDown[button] = true;
        }

        public static void ReleaseMouse(int button)
        {
            Input.mouseUp[button] = true;
        }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && b.on && !b.m_Destroyed) Call(b, "OnApplicationPause", paused);
        }

        // For tests: forgets every object and scene without callbacks and resets time, input and caches.
        public static void Reset()
        {
            foreach (GameObject go in gameObjects) go.m_Destroyed = true;
            foreach (Component c in components) c.m_Destroyed = true;
            gameObjects.Clear();
            components.Clear();
            destroyQueue.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            invokes.Clear();
            overlaps.Clear();
            SceneManager.Reset();
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Array.Clear(Input.mouseDown, 0, Input.mouseDown.Length);
            Array.Clear(Input.mouseUp, 0, Input.mouseUp.Length);
            Input.keysDown.Clear();
            Input.mousePosition = Vector3.zero;
            Input.acceleration = Vector3.zero;
            SetScreen(1080, 1920);
            Resources.cache.Clear();
            RenderSettings.Reset();
            DG.Tweening.DOTween.KillAll();
        }

        // ---- lifecycle ----

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in ActiveTree(go))
                foreach (Component c in g.components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    if (nowActive)
                    {
                        if (c.gameObject.activeInHierarchy) Activate(c);
                    }
                    else
                    {
                        if (c is Behaviour b) Disable(b);
                        if (c is MonoBehaviour m) StopCoroutines(m);
                    }
                }
        }

        // The object and the descendants that are active themselves.
        static List<GameObject> ActiveTree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform t in list[i].transform.children)
                    if (t.gameObject.m_ActiveSelf) list.Add(t.gameObject);
            return list;
        }

        // Awake once, then OnEnable if enabled; Start waits for the next frame.
        internal static void Activate(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.m_Enabled && !b.on && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.on = true;
                Call(b, "OnEnable");
                if (!b.started && b is MonoBehaviour m && !pendingStarts.Contains(m)) pendingStarts.Add(m);
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.on) return;
            b.on = false;
            Call(b, "OnDisable");
        }

        static void RunStarts()
        {
            for (int guard = 0; pendingStarts.Count > 0 && guard < 100; guard++)
            {
                MonoBehaviour[] list = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (MonoBehaviour b in list)
                {
                    if (b.m_Destroyed || !b.on || b.started) continue;
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, null);
                }
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.activeInHierarchy) ActiveChanged(go, false);
            var all = new List<GameObject> { go };
            for (int i = 0; i < all.Count; i++)
                foreach (Transform t in all[i].transform.children) all.Add(t.gameObject);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                {
                    if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
                    c.m_Destroyed = true;
                }
            foreach (GameObject g in all) g.m_Destroyed = true;
            Transform p = go.transform.parentT;
            if (p != null) p.children.Remove(go.transform);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Behaviour b) Disable(b);
            if (c is MonoBehaviour m) StopCoroutines(m);
            if (c.awoken) Call(c, "OnDestroy");
            c.m_Destroyed = true;
            c.m_GameObject.components.Remove(c);
        }

        // ---- messages by reflection ----

        // A method of that name on the type or its bases, public or not; argTypes null = any parameters.
        internal static MethodInfo FindMethod(Type type, string name, Type[] argTypes)
        {
            var key = (type, name, argTypes == null ? -1 : argTypes.Length);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && (argTypes == null || Matches(m, argTypes))) { found = m; break; }
            methods[key] = found;
            return found;
        }

        static bool Matches(MethodInfo m, Type[] argTypes)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length != argTypes.Length) return false;
            for (int i = 0; i < ps.Length; i++) if (!ps[i].ParameterType.IsAssignableFrom(argTypes[i])) return false;
            return true;
        }

        // Calls the message if the object has it; exceptions are logged and the frame goes on, as in Unity.
        internal static object Call(object target, string name, params object[] args)
        {
            Type[] types = Array.ConvertAll(args, a => a.GetType());
            MethodInfo m = FindMethod(target.GetType(), name, types);
            if (m == null) return null;
            return Invoke(m, target, args);
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object cur = top.Current;
                co.resumeFrame = Time.frameCount + 1;
                co.resumeTime = cur is WaitForSeconds w ? Time.time + w.seconds : 0f;
                co.waitFor = cur as Coroutine;
                if (cur is IEnumerator nested) co.stack.Push(nested);
                else return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.m_Destroyed) co.done = true;
                if (co.done || Time.frameCount < co.resumeFrame || Time.time < co.resumeTime) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner) co.done = true;
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.owner.m_Destroyed) invokes.Remove(inv);
                else if (Time.time >= inv.due && Time.frameCount > inv.frame)
                {
                    invokes.Remove(inv);
                    Invoke(inv.method, inv.owner, new object[0]);
                }
            }
        }

        // ---- triggers ----

        // OnTriggerEnter on both sides when a collider starts overlapping a trigger collider (world boxes).
        static void CheckTriggers()
        {
            var cols = new List<BoxCollider>();
            var mins = new List<Vector3>();
            var maxs = new List<Vector3>();
            foreach (Component c in components)
                if (c is BoxCollider b && !b.m_Destroyed && b.gameObject.activeInHierarchy)
                {
                    Vector3 min, max;
                    b.WorldBounds(out min, out max);
                    cols.Add(b);
                    mins.Add(min);
                    maxs.Add(max);
                }
            var now = new HashSet<long>();
            var entered = new List<KeyValuePair<BoxCollider, BoxCollider>>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    // Only box colliders are tested, no Rigidbody is needed, and no OnTriggerStay
                    // or OnTriggerExit is sent. In Unity a trigger message needs a Rigidbody on
                    // one of the two colliders.
                    if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                    if (mins[i].x > maxs[j].x || mins[j].x > maxs[i].x || mins[i].y > maxs[j].y || mins[j].y > maxs[i].y
                        || mins[i].z > maxs[j].z || mins[j].z > maxs[i].z) continue;
                    long key = ((long)cols[i].GetInstanceID() << 32) | (uint)cols[j].GetInstanceID();
                    now.Add(key);
                    if (!overlaps.Contains(key)) entered.Add(new KeyValuePair<BoxCollider, BoxCollider>(cols[i], cols[j]));
                }
            overlaps = now;
            foreach (var pair in entered)
            {
                SendTrigger(pair.Key, pair.Value);
                SendTrigger(pair.Value, pair.Key);
            }
        }

        static void SendTrigger(Collider self, Collider other)
        {
            if (self.m_Destroyed || other.m_Destroyed) return;
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed)
                {
                    MethodInfo m = FindMethod(b.GetType(), "OnTriggerEnter", new[] { typeof(Collider) });
                    if (m != null) Invoke(m, b, new object[] { other });
                }
        }
    }
}
