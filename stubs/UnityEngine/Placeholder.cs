// Stand-in for the game engine (UnityEngine): blank placeholders for the prefabs, scene objects
// and art that are not here, by one generic rule for every asset, and Instantiate's deep copy.
//  - A prefab loaded by path is a blank GameObject named after the path's last part; where a
//    MonoBehaviour class of that name exists, it carries it. An asset whose name ends with the name
//    of another asset type (Material, Sprite, SkeletonDataAsset, ...) is a blank of that type.
//  - A placeholder, its clones and their children give a blank child for Find/GetChild that they
//    lack, and add a concrete component that GetComponent asks for and they lack.
//  - When a component is added to a placeholder, each serialized (or public) field of a component
//    or GameObject type that is still null gets a blank child named after the field; an array or
//    list gets ArrayLength elements named "0", "1", ...; art fields get blank assets.
//  - Where the scene's list decides what the game offers (the bottom buttons, the shop's items, how
//    many boosts, chests, packs, stars or reward slots), Bin/Config/PrefabLayout.txt names its
//    children in order instead: a header line, then one line a field with the object's path from
//    its prefab, the field, and the children's names. A child named after a class of the list's
//    element type carries that class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholder
    {
        public const int ArrayLength = 7;
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static Dictionary<string, Type> s_TypesByName;
        static Dictionary<string, string[]> s_Layouts;

        static Dictionary<string, Type> TypesByName
        {
            get
            {
                if (s_TypesByName == null)
                {
                    s_TypesByName = new Dictionary<string, Type>();
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        foreach (var t in types)
                            if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType && !s_TypesByName.ContainsKey(t.Name))
                                s_TypesByName[t.Name] = t;
                    }
                }
                return s_TypesByName;
            }
        }

        internal static Object Asset(string path, Type type)
        {
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = (prefab ? "" : type.FullName) + ":" + path;
            if (!s_Assets.TryGetValue(key, out var asset) || !asset)
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                var artType = !prefab ? type : type == typeof(Object) ? ArtTypeOf(name) : null;
                if (artType != null) asset = NewArt(artType, name);
                else
                {
                    var go = new GameObject(name, true) { m_Placeholder = true };
                    if (TypesByName.TryGetValue(name, out var cls) && typeof(MonoBehaviour).IsAssignableFrom(cls)) go.AddComponent(cls);
                    asset = go;
                }
                s_Assets[key] = asset;
            }
            return asset is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : asset;
        }

        static Type ArtTypeOf(string name)
        {
            foreach (var kv in TypesByName)
                if (name.EndsWith(kv.Key, StringComparison.Ordinal) && !typeof(Component).IsAssignableFrom(kv.Value)
                    && kv.Value != typeof(GameObject) && kv.Value != typeof(Object) && kv.Value != typeof(TextAsset))
                    return kv.Value;
            return null;
        }

        static Object NewArt(Type type, string name)
        {
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        internal static Transform AddChild(Transform parent, string name)
        {
            var go = new GameObject(name, parent.m_GameObject.m_Asset) { m_Placeholder = true };
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        internal static void AddChildrenUpTo(Transform parent, int index)
        {
            while (parent.childCount <= index) AddChild(parent, parent.childCount.ToString());
        }

        internal static Component AddMissing(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            var c = go.AddComponent(type);
            if (c is Camera && Camera.main == null) go.tag = "MainCamera";
            return c;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly)
                        yield return f;
        }

        static int s_Depth;

        internal static void FillFields(Component c)
        {
            if (s_Depth > 8) return;
            s_Depth++;
            try { FillFieldsOf(c); } finally { s_Depth--; }
        }

        static void FillFieldsOf(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                var ft = f.FieldType;
                if (f.GetValue(c) != null) continue;
                var element = ft.IsArray ? ft.GetElementType()
                    : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (element != null && IsSceneRef(element))
                {
                    var names = LayoutOf(c.transform, f.Name) ?? Enumerable.Range(0, ArrayLength).Select(i => i.ToString()).ToArray();
                    IList items = ft.IsArray ? Array.CreateInstance(element, names.Length) : (IList)Activator.CreateInstance(ft);
                    var holder = AddChild(c.transform, f.Name);
                    for (int i = 0; i < names.Length; i++)
                    {
                        var blank = BlankRef(holder, names[i], TypesByName.TryGetValue(names[i], out var cls) && element.IsAssignableFrom(cls) ? cls : element);
                        if (ft.IsArray) items[i] = blank; else items.Add(blank);
                    }
                    f.SetValue(c, items);
                }
                else if (IsSceneRef(ft)) f.SetValue(c, BlankRef(c.transform, f.Name, ft));
                else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(c, NewArt(ft, f.Name));
            }
        }

        static string[] LayoutOf(Transform t, string field)
        {
            if (s_Layouts == null)
            {
                s_Layouts = new Dictionary<string, string[]>();
                foreach (var line in Resources.Load<TextAsset>("Bin/Config/PrefabLayout").text.Split('\n').Skip(1))
                {
                    var cells = line.TrimEnd('\r').Split('\t');
                    if (cells.Length == 3) s_Layouts[cells[0] + "." + cells[1]] = cells[2].Split(' ');
                }
            }
            string path = t.name;
            for (var p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            return s_Layouts.TryGetValue(path + "." + field, out var names) ? names : null;
        }

        static bool IsSceneRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        static object BlankRef(Transform parent, string name, Type type)
        {
            var child = AddChild(parent, name);
            if (type == typeof(GameObject)) return child.gameObject;
            if (typeof(Transform).IsAssignableFrom(type)) return child;
            if (type.IsAbstract || type.IsInterface) return null;
            return child.gameObject.AddComponent(type);
        }
    }

    /// <summary>Instantiate: a deep copy of the hierarchy and its components' serialized fields.</summary>
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is Component comp)
            {
                var goClone = (GameObject)Clone(comp.gameObject, parent, worldPositionStays);
                // Returns the first live component of that type in the copy; Unity returns the
                // copy of the very component that was passed in. The two differ when the object
                // carries more than one component of that type.
                return goClone.GetComponent(comp.GetType());
            }
            if (!(original is GameObject src))
            {
                var o = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, o, null);
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>();
            var clone = CopyTree(src, map);
            clone.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component from && !(from is Transform)) CopyFields(from, kv.Value, map);
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays && !src.m_Asset);
            if (clone.activeInHierarchy) Lifecycle.Activate(clone);
            return clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { m_Placeholder = src.m_Placeholder, tag = src.tag };
            go.SetActiveSilently(src.activeSelf);
            map[src] = go;
            var st = src.transform; var dt = go.transform;
            dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            ((RectTransform)dt).sizeDelta = ((RectTransform)st).sizeDelta;
            map[st] = dt;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(nc);
                if (c is Behaviour b && !b.enabled) ((Behaviour)nc).SetEnabledSilently(false);
                map[c] = nc;
            }
            foreach (var child in st.m_Children)
            {
                var cc = CopyTree(child.m_GameObject, map);
                cc.transform.m_Parent = dt;
                dt.m_Children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsNotSerialized || f.IsInitOnly) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
                return na;
            }
            var type = v.GetType();
            if (type.IsValueType) return v;
            if (v is IList list && type.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = Activator.CreateInstance(type);
                CopyFields(v, n, map);
                return n;
            }
            // A field whose class is not serializable keeps the same object in both the original
            // and the copy here; Unity does not serialize such a field, so the clone keeps
            // whatever value its own construction gives it.
            return v;
        }
    }
}
