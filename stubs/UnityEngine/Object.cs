// Stand-in for the Unity engine: objects, components, the message calls and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public enum Space { World, Self }

    public class Object
    {
        internal bool m_Destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        /// <summary>
        /// Only a GameObject or a Component is copied here and any other Object throws, while
        /// Unity's Instantiate also clones other kinds of Object such as ScriptableObjects.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Prefabs.Clone(go, null);
            if (original is Component c) return Prefabs.Clone(c.gameObject, null).GetComponent(c.GetType());
            throw new ArgumentException("Instantiate needs a GameObject or Component");
        }

        /// <summary>
        /// Destruction happens at once here, with OnDisable and OnDestroy sent during the call,
        /// whereas Unity delays it until after the current Update loop; destroying a Transform is
        /// silently ignored here, where Unity logs an error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_Awoken;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool awake)
        {
            this.name = name;
            m_Awoken = awake;
            // Every object made here gets a RectTransform, while Unity gives a plain Transform to
            // objects created this way.
            transform = new RectTransform();
            transform.Attach(this);
            m_Components.Add(transform);
            if (awake) Messages.SetRoot(this, true);
        }

        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed) return;
            bool before = activeInHierarchy;
            m_Active = value;
            bool after = activeInHierarchy;
            if (before != after) Messages.ActiveChanged(this, after);
        }

        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, result, includeInactive);
            return result.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> result, bool includeInactive)
        {
            if (!includeInactive && !go.m_Active) return;
            foreach (var c in go.m_Components) if (c is T t) result.Add(t);
            foreach (var child in go.transform.m_Children.ToArray()) Collect(child.gameObject, result, includeInactive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            m_Components.Add(c);
            if (m_Awoken)
            {
                Prefabs.FillEmptyFields(c);
                if (activeInHierarchy) Messages.Awaken(c);
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform) return;
            if (c is MonoBehaviour mb) Messages.Destroyed(mb, activeInHierarchy);
            c.m_Destroyed = true;
            m_Components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (m_Destroyed) return;
            bool wasActive = activeInHierarchy;
            foreach (var child in transform.m_Children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) Messages.Destroyed(mb, wasActive);
                c.m_Destroyed = true;
            }
            transform.SetParent(null);
            m_Destroyed = true;
        }

        /// <summary>
        /// Only objects in the roots set are searched, by exact name and whether active or not,
        /// while Unity's GameObject.Find looks through active objects at any depth and accepts a
        /// path.
        /// </summary>
        public static GameObject Find(string name) => Messages.Roots().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        GameObject m_GameObject;
        internal void Attach(GameObject go) { m_GameObject = go; name = go.name; }
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public bool CompareTag(string t) => m_GameObject.CompareTag(t);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && gameObject.m_Awoken)
                    Messages.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awake, m_Started;
    }

    /// <summary>Sends the engine messages, found by name on each script type.</summary>
    public static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<MonoBehaviour> s_Live = new List<MonoBehaviour>();
        static readonly HashSet<GameObject> s_Roots = new HashSet<GameObject>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return s_Methods[(type, name)] = m;
        }

        public static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = Find(mb.GetType(), message);
            if (m == null) return;
            var ps = m.GetParameters();
            try { m.Invoke(mb, ps.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_Destroyed) return;
            if (!mb.m_Awake)
            {
                mb.m_Awake = true;
                s_Live.Add(mb);
                Send(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (!go.m_Awoken) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (active) Awaken(mb);
                else if (mb.enabled && mb.m_Awake) Send(mb, "OnDisable");
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_Active) ActiveChanged(child.gameObject, active);
        }

        internal static void Destroyed(MonoBehaviour mb, bool active)
        {
            if (mb.m_Destroyed) return;
            if (active && mb.enabled && mb.m_Awake) Send(mb, "OnDisable");
            if (mb.m_Awake) Send(mb, "OnDestroy");
            s_Live.Remove(mb);
        }

        internal static void SetRoot(GameObject go, bool root) { if (root) s_Roots.Add(go); else s_Roots.Remove(go); }
        public static IEnumerable<GameObject> Roots() => s_Roots.Where(g => g).ToList();

        /// <summary>Start, Update and LateUpdate for every live, active and enabled script.</summary>
        internal static void Frame()
        {
            var live = s_Live.ToArray();
            foreach (var mb in live)
                if (!mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed) { mb.m_Started = true; Send(mb, "Start"); }
            foreach (var mb in live) if (mb.isActiveAndEnabled && !mb.m_Destroyed && mb.m_Started) Send(mb, "Update");
            foreach (var mb in live) if (mb.isActiveAndEnabled && !mb.m_Destroyed && mb.m_Started) Send(mb, "LateUpdate");
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in s_Live.ToArray()) if (mb.isActiveAndEnabled) Send(mb, message, args);
        }
    }
}
