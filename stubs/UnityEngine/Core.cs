// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): plain objects that the frame loop in Host.cs runs as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Plain objects imitate the engine's object model, and Host.cs drives their messages, so
    /// behaviour follows what the Host sends rather than the engine.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);
        /// <summary>
        /// Unity keeps only root objects and warns for any other; here the flag is set on any
        /// object, but a scene load checks it on root objects only.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        public static T Instantiate<T>(T original) where T : Object => Host.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Instantiate(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Instantiate(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Host.Instantiate(original, parent, position, rotation);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, keep, template;
        public string tag = "Untagged";

        /// <summary>A RectTransform among the types takes the place of the Transform.</summary>
        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            template = Host.prefab > 0;
            if (!template) Host.roots.Add(this);
            AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in types) if (t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.ActiveChanged(this, value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is Behaviour b && Host.Lives(this) && activeInHierarchy) Host.Enable(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Searches this object and its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool awoken, started;
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (awoken && go.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Host.timers.Add(new Host.Timer(this, methodName, Time.time + time, 0f));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.timers.Add(new Host.Timer(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke(string methodName) => Host.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method == methodName);
        public bool IsInvoking(string methodName) => Host.timers.Exists(t => ReferenceEquals(t.owner, this) && t.method == methodName);

        /// <summary>
        /// Unity refuses to start a coroutine on an inactive object and logs an error; here it
        /// starts, is dropped at its first step, and a Coroutine is still returned.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var method = Host.Method(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum Space { World, Self }

    /// <summary>
    /// World position is the parent's position plus the local position times the parent's scale;
    /// rotation is kept but not applied.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform up;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Here eulerAngles and rotation are separate fields, whereas in Unity each reflects the
        /// other.
        /// </summary>
        public Vector3 eulerAngles;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get => up; set => SetParent(value); }
        public int childCount => children.Count;
        public Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + Vector3.Scale(localPosition, up.lossyScale);
            set
            {
                if (up == null) { localPosition = value; return; }
                Vector3 s = up.lossyScale, d = value - up.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            bool was = gameObject.activeInHierarchy;
            if (up != null) up.children.Remove(this); else Host.roots.Remove(gameObject);
            up = parent;
            if (up != null) up.children.Add(this); else if (!gameObject.template) Host.roots.Add(gameObject);
            if (worldPositionStays) position = pos;
            if (was != gameObject.activeInHierarchy) Host.ActiveChanged(gameObject, !was);
        }

        /// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t?.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        /// <summary>
        /// relativeTo is ignored, so Space.Self moves along world axes, unlike Unity, which follows
        /// the transform's rotation.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
        /// <summary>
        /// Only eulerAngles changes here; in Unity rotation turns with it.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
