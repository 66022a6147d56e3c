// Stand-in for the Unity engine's player loop, as the example host drives it: frames with Starts,
// FixedUpdate, physics, Update, coroutines, LateUpdate, visibility, Invoke timers and deferred
// Destroys, then level loads; Instantiate's deep copy; and the host's input, prefabs and level builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour m_target;
            public string m_method;
            public float m_time;
            public Object m_object;
            public Timer(MonoBehaviour target, string method, float time) { m_target = target; m_method = method; m_time = time; }
        }

        internal static List<GameObject> s_gameObjects = new List<GameObject>();
        internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static List<Timer> s_invokes = new List<Timer>();
        static List<Timer> s_destroys = new List<Timer>();
        static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal static int s_levelToLoad = -1;
        internal static string s_levelNameToLoad;

        // The host's part: the frame step, the level builder (index, or -1 and a name) and Quit.
        public static float FrameStep = 1f / 60f;
        public static Action<int, string> LevelBuilder;
        public static bool QuitRequested;

        public static void Clear()
        {
            foreach (GameObject go in s_gameObjects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            s_behaviours.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_levelToLoad = -1;
            s_levelNameToLoad = null;
            QuitRequested = false;
            Time.timeScale = 1f;
            Time.Reset();
        }

        public static void Prefab(GameObject go)
        {
            go.m_prefab = true;
            go.m_activeSelf = true;
        }

        public static void Frame()
        {
            Time.Advance(FrameStep);
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_started && Live(mb))
                {
                    mb.m_started = true;
                    Call(mb, "Start");
                }
            }
            // FixedUpdate and the physics step run once per frame with that frame's deltaTime, and
            // are skipped when deltaTime is zero; Unity runs them zero or more times per frame at
            // the fixed timestep.
            if (Time.deltaTime > 0f)
            {
                Run("FixedUpdate");
                Physics.Simulate(Time.deltaTime);
            }
            Run("Update");
            foreach (NavMeshAgent agent in Components<NavMeshAgent>()) agent.Tick(Time.deltaTime);
            foreach (Animator animator in Components<Animator>()) if (animator.enabled) animator.Tick();
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (Coroutine co in mb.m_coroutines.ToArray())
                {
                    if (co.m_frame < Time.frameCount && Time.s_time >= co.m_wakeTime && (co.m_waitFor == null || co.m_waitFor.m_done)) Step(co);
                    if (co.m_done) mb.m_coroutines.Remove(co);
                }
            }
            Run("LateUpdate");
            Cull();
            foreach (Timer t in s_invokes.ToArray())
            {
                if (Time.s_time < t.m_time) continue;
                s_invokes.Remove(t);
                if (t.m_target != null && t.m_target.gameObject.activeInHierarchy) Call(t.m_target, t.m_method);
            }
            foreach (Timer t in s_destroys.ToArray())
            {
                if (Time.s_time < t.m_time) continue;
                s_destroys.Remove(t);
                DestroyNow(t.m_object);
            }
            s_behaviours.RemoveAll(b => b.m_destroyed);
            Input.EndFrame();
            if (s_levelToLoad >= 0 || s_levelNameToLoad != null) LoadPendingLevel();
        }

        // OnBecameVisible / OnBecameInvisible to a renderer's object as it comes into or leaves the view of
        // the enabled cameras.
        static void Cull()
        {
            List<Camera> cameras = Components<Camera>().FindAll(c => c.enabled);
            foreach (Renderer r in Components<Renderer>())
            {
                // Visibility is judged only at the renderer's transform position, while Unity
                // tests the renderer's bounds against each camera, so a large object whose pivot
                // is off screen counts as unseen here.
                bool seen = r.enabled && cameras.Exists(c => c.Sees(r.transform.position));
                if (seen == r.m_visible) continue;
                r.m_visible = seen;
                foreach (MonoBehaviour mb in r.GetComponents<MonoBehaviour>()) Call(mb, seen ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        static void LoadPendingLevel()
        {
            int index = s_levelToLoad;
            string name = s_levelNameToLoad;
            s_levelToLoad = -1;
            s_levelNameToLoad = null;
            foreach (GameObject go in s_gameObjects.ToArray())
                if (go.transform.parent == null && !go.m_keepOnLoad && !go.m_destroyed) DestroyNow(go);
            s_destroys.RemoveAll(t => t.m_object.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            if (LevelBuilder != null) LevelBuilder(index, name);
        }

        public static List<T> Components<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in s_gameObjects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is T && !c.m_destroyed) list.Add((T)c);
            return list;
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.gameObject.activeInHierarchy;
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_started && Live(mb)) Call(mb, message);
        }

        internal static void Call(MonoBehaviour mb, string message, params object[] args)
        {
            try
            {
                mb.SendMessageNamed(message, args);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace.Split('\n')[0]);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
            s_methods[key] = found;
            return found;
        }

        internal static void Step(Coroutine co)
        {
            co.m_waitFor = null;
            co.m_frame = Time.frameCount;
            while (co.m_stack.Count > 0)
            {
                IEnumerator e = co.m_stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    LogException(ex);
                    co.m_stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.m_stack.Pop();
                    continue;
                }
                object current = e.Current;
                if (current is IEnumerator)
                {
                    co.m_stack.Push((IEnumerator)current);
                    continue;
                }
                // Any other yielded value resumes at the next frame's coroutine pass, after
                // Update, just like null; this includes Unity's WaitForEndOfFrame and
                // WaitForFixedUpdate, which Unity resumes at the end of the current frame or after
                // the next FixedUpdate.
                WaitForSeconds wait = current as WaitForSeconds;
                co.m_wakeTime = wait != null ? Time.s_time + wait.m_seconds : 0f;
                co.m_waitFor = current as Coroutine;
                return;
            }
            co.m_done = true;
        }

        static IEnumerable<Component> Hierarchy(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray()) yield return c;
            foreach (Transform child in go.transform.m_children.ToArray())
                foreach (Component c in Hierarchy(child.gameObject)) yield return c;
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component c in Hierarchy(go))
                if (c.gameObject.activeInHierarchy && !c.m_destroyed) WakeComponent(c);
        }

        internal static void WakeComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_destroyed) Call(mb, "OnEnable");
        }

        internal static void Sleep(GameObject go)
        {
            foreach (Component c in Hierarchy(go))
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb.m_awoken) continue;
                mb.m_coroutines.Clear();
                if (mb.m_enabled) Call(mb, "OnDisable");
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            Timer t = new Timer(null, null, Time.s_time + delay);
            t.m_object = obj;
            s_destroys.Add(t);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                MonoBehaviour mb = c as MonoBehaviour;
                // OnDisable and OnDestroy are sent only when the object is active at the moment of
                // destruction, both here and for a whole object below; Unity sends OnDestroy to
                // any behaviour whose object was ever active, even one deactivated since.
                if (mb != null && mb.m_awoken && c.gameObject.activeInHierarchy)
                {
                    if (mb.m_enabled) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in Hierarchy(go))
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_awoken && active && c.gameObject.activeInHierarchy)
                {
                    if (mb.m_enabled) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
            }
            foreach (Component c in Hierarchy(go))
            {
                c.m_destroyed = true;
                c.gameObject.m_destroyed = true;
                s_gameObjects.Remove(c.gameObject);
            }
            if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CopyTree(source, null, map, sources);
            copy.name = source.name + "(Clone)";
            foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
            if (position.HasValue) copy.transform.localPosition = position.Value;
            if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
            copy.m_activeSelf = source.m_activeSelf;
            if (copy.activeInHierarchy) Wake(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_activeSelf = parent != null && source.m_activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform t = copy.transform;
            t.m_parent = parent;
            if (parent != null) parent.m_children.Add(t);
            map[source.transform] = t;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                if (n is MonoBehaviour) s_behaviours.Add((MonoBehaviour)n);
                map[c] = n;
                sources.Add(c);
            }
            foreach (Transform child in source.transform.m_children) CopyTree(child.gameObject, t, map, sources);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity's Instantiate skips readonly fields and dictionaries and deep-copies
                    // fields that hold [Serializable] plain classes. Here a public readonly field
                    // is copied too, a dictionary gets a shallow copy, and a plain class object is
                    // shared by reference between original and clone, because MapValue returns it
                    // unchanged.
                    bool serialized = t.Assembly == engine || (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
                    if (serialized) f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour) ((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object o in (IList)value) copy.Add(MapValue(o, map));
                return copy;
            }
            if (value is IDictionary) return Activator.CreateInstance(value.GetType(), value);
            return value;
        }
    }
}
