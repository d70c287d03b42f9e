// Stand-in for the engine's player loop, scene loading and Instantiate: the host program registers
// scene builders and resources here and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Frames are run by hand: each Frame advances Time.time by one step, then sends Start,
    /// FixedUpdate, Update, timer and coroutine calls in turn, and finishes pending loads and
    /// destroys before any queued scene change.
    /// </summary>
    public static class Host
    {
        internal class Timer
        {
            internal Object owner;
            internal string method;
            internal float due, rate;
            internal bool toObject;
            internal Timer(Object owner, string method, float due, float rate) { this.owner = owner; this.method = method; this.due = due; this.rate = rate; }
        }

        class Routine { internal MonoBehaviour owner; internal IEnumerator body; internal float wake; }

        /// <summary>
        /// One value serves as both Update delta and fixed step, so FixedUpdate runs once a frame;
        /// Unity varies deltaTime and may run FixedUpdate zero or several times in a frame.
        /// </summary>
        public const float step = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> resources = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int prefab, building;
        internal static string nextScene;
        internal static AsyncOperation loading;

        public static GameObject[] Roots() => roots.ToArray();
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Func<GameObject> build) => resources[path] = build;

        /// <summary>Builds a prefab: a template that gets no Awake, Start or Update.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            prefab++;
            try { return build(); } finally { prefab--; }
        }

        internal static Object Resource(string path)
        {
            if (!loaded.TryGetValue(path, out GameObject go) && resources.TryGetValue(path, out var build))
                loaded[path] = go = Prefab(build);
            return go;
        }

        /// <summary>Loads a scene at once: the old scene's objects go, the builder runs, then Awake and OnEnable.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in roots.ToArray()) if (!root.keep) Kill(root);
            building++;
            try { scenes[name](); } finally { building--; }
            foreach (GameObject root in roots.ToArray()) if (!root.keep) Wake(root);
        }

        /// <summary>Destroys every object, kept ones included, and drops pending timers.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) Kill(root);
            timers.Clear(); routines.Clear(); doomed.Clear();
            nextScene = null; loading = null;
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Time.time += step;
            Time.deltaTime = step;
            foreach (Behaviour b in Live()) if (!b.started && b.awoken && Ready(b))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (Behaviour b in Live()) if (b.started && Ready(b)) Send(b, "FixedUpdate");
            Physics.Step();
            foreach (Behaviour b in Live()) if (b.started && Ready(b)) Send(b, "Update");

            Timer due;
            while ((due = timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).FirstOrDefault()) != null)
            {
                if (due.rate > 0) due.due += due.rate; else timers.Remove(due);
                if (due.owner == null) timers.Remove(due);
                else if (due.toObject) SendMessage(((Component)due.owner).gameObject, due.method);
                else Send((Component)due.owner, due.method, true);
            }
            foreach (Routine r in routines.ToArray()) if (r.wake <= Time.time) Resume(r);

            if (loading != null)
            {
                // progress rises 0.15 a frame: it holds at 0.9 from the sixth frame and, with
                // activation allowed, reaches 1 on the seventh, when the scene is queued.
                loading.progress = Math.Min(loading.progress + 0.15f, loading.allowSceneActivation ? 1f : 0.9f);
                if (loading.progress >= 1f) { nextScene = loading.scene; loading.isDone = true; loading = null; }
            }
            foreach (var d in doomed.ToArray()) if (d.at <= Time.time)
            {
                doomed.Remove(d);
                if (d.obj != null) Kill(d.obj);
            }
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                LoadScene(name);
            }
        }

        /// <summary>Enabled behaviours on active objects of the scene, parents before children.</summary>
        static List<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            void Walk(GameObject g)
            {
                if (!g.active) return;
                list.AddRange(g.components.OfType<Behaviour>().Where(b => b.enabled));
                foreach (Transform c in g.transform.children.ToArray()) Walk(c.gameObject);
            }
            foreach (GameObject root in roots.ToArray()) Walk(root);
            return list;
        }

        static bool Ready(Behaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static bool Lives(GameObject g) => !g.template && building == 0;

        internal static void Enable(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray()) if (!b.awoken) Enable(b);
            foreach (Transform c in g.transform.children.ToArray()) Wake(c.gameObject);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (!Lives(g)) return;
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                if (nowActive) Enable(b);
                else if (b.awoken && b.enabled) Send(b, "OnDisable");
            foreach (Transform c in g.transform.children.ToArray()) if (c.gameObject.active) ActiveChanged(c.gameObject, nowActive);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) doomed.Add((obj, Time.time + t));
        }

        /// <summary>
        /// Unity also calls OnDestroy on destroyed scripts that were awoken; this stub sends only
        /// OnDisable.
        /// </summary>
        static void Kill(Object obj)
        {
            if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                // Unity refuses to destroy a Transform and logs an error; here it is removed like
                // any other component.
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject g = (GameObject)obj;
            if (g.activeInHierarchy) ActiveChanged(g, false);
            Transform tr = g.transform;
            if (tr.up != null) tr.up.children.Remove(tr); else roots.Remove(g);
            void Mark(GameObject o)
            {
                o.destroyed = true;
                foreach (Component k in o.components) k.destroyed = true;
                foreach (Transform k in o.transform.children) Mark(k.gameObject);
            }
            Mark(g);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message method by name, as the engine does; exceptions are logged.</summary>
        internal static void Send(Component target, string name, params object[] args) => Send(target, name, false, args);
        static void Send(Component target, string name, bool must, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null)
            {
                if (must) Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void SendMessage(GameObject g, string name, params object[] args)
        {
            foreach (Component c in g.components.ToArray()) Send(c, name, args);
        }

        internal static void Later(Component target, float delay, string message) =>
            timers.Add(new Timer(target, message, Time.time + delay, 0f) { toObject = true });

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
            return new Coroutine();
        }

        static void Resume(Routine r)
        {
            bool more = false;
            if (r.owner != null && r.owner.gameObject.activeInHierarchy)
            {
                try { more = r.body.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); }
            }
            if (!more) { routines.Remove(r); return; }
            // Any yielded value other than WaitForSeconds resumes on the next frame, so yielding a
            // Coroutine does not wait for it to finish as Unity does.
            r.wake = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + step / 2;
        }

        internal static Camera MainCamera()
        {
            Camera found = null;
            void Walk(GameObject g)
            {
                if (!g.active || found != null) return;
                // Unlike Unity's Camera.main, whether the camera is enabled is not checked.
                if (g.tag == "MainCamera") found = g.GetComponent<Camera>();
                foreach (Transform c in g.transform.children) Walk(c.gameObject);
            }
            foreach (GameObject root in roots) Walk(root);
            return found;
        }

        /// <summary>
        /// Copies a tree with its components: public fields (and the engine's own) are copied,
        /// references into the tree point at the copies, the rest stay shared.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = (original as Component)?.gameObject ?? (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject copy;
            try
            {
                copy = Copy(src, map, null);
                foreach (var pair in map) if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { building--; }
            if (Lives(copy)) Wake(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = src.tag, active = src.active };
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components.Skip(1)) map[c] = g.AddComponent(c.GetType());
            if (parent != null) g.transform.SetParent(parent, false);
            foreach (Transform child in src.transform.children) Copy(child.gameObject, map, g.transform);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Host).Assembly;
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (f.IsPublic || t.Assembly == engine))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        internal static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object to) ? to : o;
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                    return copy;
                case Array a:
                    return a.Clone();
                case Events.UnityEvent e:
                    return e.Copy(map);
                default:
                    // Lists and other serializable objects are shared with the copy, and Object
                    // references in a List are not remapped; Unity clones them and remaps the
                    // references.
                    return value;
            }
        }
    }
}
