// Stand-in for the Unity engine's prefabs: Instantiate's deep copy, the filling of script fields the
// layout leaves empty, and Resources.Load building prefabs from the plain layout file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, List<string>> s_Entries;
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        static Dictionary<string, List<string>> Entries
        {
            get
            {
                if (s_Entries != null) return s_Entries;
                s_Entries = new Dictionary<string, List<string>>();
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", "layout.txt");
                List<string> current = null;
                foreach (var raw in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                {
                    if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                    if (!char.IsWhiteSpace(raw[0])) s_Entries[raw.Split(' ')[0]] = current = new List<string>();
                    current.Add(raw);
                }
                return s_Entries;
            }
        }

        public static bool Has(string name) => Entries.ContainsKey(name);

        /// <summary>The prefab the layout describes under that name, or null.</summary>
        public static GameObject Load(string name)
        {
            if (s_Prefabs.TryGetValue(name, out var prefab)) return prefab;
            if (!Entries.TryGetValue(name, out var lines)) return null;
            var stack = new List<GameObject>();
            var values = new List<(GameObject, string, string)>();
            foreach (var line in lines)
            {
                int depth = (line.Length - line.TrimStart().Length) / 2;
                var tokens = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var go = new GameObject(tokens[0], false);
                if (depth > 0) go.transform.SetParent(stack[depth - 1].transform, false);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                foreach (var token in tokens.Skip(1))
                {
                    if (token == ":") continue;
                    int eq = token.IndexOf('=');
                    if (eq < 0) { if (go.GetComponent(Prefabs.FindType(token)) == null) go.AddComponent(Prefabs.FindType(token)); continue; }
                    values.Add((go, token.Substring(0, eq), token.Substring(eq + 1)));
                }
            }
            s_Prefabs[name] = prefab = stack[0];
            foreach (var (go, key, value) in values) Prefabs.Apply(go, key, value);
            foreach (var c in prefab.GetComponentsInChildren<Component>(true)) Prefabs.FillEmptyFields(c);
            return prefab;
        }
    }

    public static class Prefabs
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            return s_Types[name] = t ?? throw new ArgumentException("layout: no component type " + name);
        }

        static Vector3 ParseVector(string v)
        {
            var p = v.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(p[0], p[1], p.Length > 2 ? p[2] : 0);
        }

        internal static void Apply(GameObject go, string key, string value)
        {
            switch (key)
            {
                case "tag": go.tag = value; return;
                case "layer": go.layer = LayerMask.NameToLayer(value); return;
                case "active": go.m_Active = bool.Parse(value); return;
                case "pos": go.transform.localPosition = ParseVector(value); return;
                case "rot": go.transform.localRotation = Quaternion.Euler(ParseVector(value)); return;
                case "scale": go.transform.localScale = ParseVector(value); return;
            }
            var dot = key.IndexOf('.');
            var type = FindType(key.Substring(0, dot));
            var comp = go.GetComponent(type) ?? go.AddComponent(type);
            string member = key.Substring(dot + 1);
            var field = AllFields(type).FirstOrDefault(f => f.Name == member);
            var prop = type.GetProperty(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var memberType = field?.FieldType ?? prop.PropertyType;
            object parsed;
            if (memberType == typeof(Vector3)) parsed = ParseVector(value);
            else if (memberType == typeof(Mesh)) parsed = new Mesh { bounds = new Bounds(Vector3.zero, ParseVector(value)) };
            else if (memberType == typeof(GameObject)) parsed = value.StartsWith("@") ? Resources.Load(value.Substring(1)) : Find(go, value);
            else if (typeof(Component).IsAssignableFrom(memberType)) parsed = value.StartsWith("@") ? Resources.Load(value.Substring(1)).GetComponent(memberType) : Find(go, value).GetComponent(memberType) ?? Find(go, value).AddComponent(memberType);
            else if (memberType.IsEnum) parsed = Enum.Parse(memberType, value);
            else parsed = Convert.ChangeType(value, memberType, CultureInfo.InvariantCulture);
            if (field != null) field.SetValue(comp, parsed); else prop.SetValue(comp, parsed);
        }

        static GameObject Find(GameObject go, string path)
        {
            foreach (var part in path.Split('/'))
                if (part == "..") go = go.transform.parent.gameObject;
                else if (part != ".") go = go.transform.Find(part).gameObject;
            return go;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        static bool IsSerialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        /// <summary>
        /// A script field marked [SerializeField] or public and still empty gets the child named
        /// after the field (made when missing) holding the field's component.
        /// </summary>
        internal static void FillEmptyFields(Component c, int depth = 0)
        {
            var type = c.GetType();
            if (IsEngineType(type) || type.Assembly == typeof(Object).Assembly || depth > 6) return;
            foreach (var f in AllFields(type).Where(IsSerialized))
            {
                var ft = f.FieldType;
                if (ft.IsArray && f.GetValue(c) == null) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                bool isGo = ft == typeof(GameObject);
                if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) continue;
                // Unity leaves an unassigned reference null; this stub instead finds or creates a
                // child named after the field and fills the field with that child or with its
                // component of the field's type.
                if (f.GetValue(c) is Object o && o) continue;
                var child = c.transform.Find(f.Name)?.gameObject;
                if (child == null)
                {
                    child = new GameObject(f.Name, c.gameObject.m_Awoken);
                    child.transform.SetParent(c.transform, false);
                }
                if (isGo) { f.SetValue(c, child); continue; }
                var value = child.GetComponent(ft);
                if (value == null)
                {
                    value = child.AddComponent(ft);
                    if ((value is UI.Button || value is UI.Toggle) && child.transform.childCount == 0)
                        new GameObject("Image", child.m_Awoken).transform.SetParent(child.transform, false);
                    if (child.transform.childCount > 0 && (value is UI.Button || value is UI.Toggle) && child.transform.GetChild(0).GetComponent<UI.Image>() == null)
                        child.transform.GetChild(0).gameObject.AddComponent<UI.Image>();
                }
                f.SetValue(c, value);
                if (!child.m_Awoken) FillEmptyFields(value, depth + 1);
            }
        }

        /// <summary>Instantiate: copies the whole tree and points references inside it at the copy.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.transform.SetParent(parent, false);
            Wake(copy);
            foreach (var c in copy.GetComponentsInChildren<Component>(true))
                if (c.gameObject.activeInHierarchy) Messages.Awaken(c);
            return copy;
        }

        static void Wake(GameObject go)
        {
            go.m_Awoken = true;
            if (go.transform.parent == null) Messages.SetRoot(go, true);
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(parent == null ? source.name + "(Clone)" : source.name, false)
            { tag = source.tag, layer = source.layer, m_Active = source.m_Active };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (parent != null) go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.m_Components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map) =>
            value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value;

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = IsEngineType(from.GetType());
            foreach (var f in AllFields(from.GetType()))
            {
                if (f.IsLiteral || f.IsInitOnly && !engine) continue;
                var ft = f.FieldType;
                // Unity copies a UnityEvent's persistent listeners into the clone; here event and
                // delegate fields are skipped, so the copy keeps whatever its own constructor set.
                if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft)) continue;
                if (!engine && !IsSerialized(f)) continue;
                var value = f.GetValue(from);
                if (value == null || ft.IsValueType || value is string) { f.SetValue(to, value); continue; }
                if (value is Object) { f.SetValue(to, Remap(value, map)); continue; }
                if (value is Array arr && (ft.GetElementType().IsValueType || typeof(Object).IsAssignableFrom(ft.GetElementType()) || ft.GetElementType() == typeof(string)))
                {
                    var na = Array.CreateInstance(ft.GetElementType(), arr.Length);
                    for (int i = 0; i < arr.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
                    f.SetValue(to, na);
                    continue;
                }
                // A script's lists, other collections, serializable class fields and arrays of
                // such classes are not copied here, so the clone keeps its constructor's values,
                // whereas Unity deep-copies serialized data of these kinds.
                if (engine && !(value is ICollection)) f.SetValue(to, value);
            }
        }
    }
}
