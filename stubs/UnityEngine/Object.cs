// Stand-in for the game engine (UnityEngine): the object model. Objects, components and the
// GameObject with its component list, active state and lifecycle messages. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;
        internal bool m_DestroyQueued;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return m_Name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent, false);
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, true);
        }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }

        /// <summary>Destroys at the end of the current frame, as the engine does.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.m_DestroyQueued) return;
            obj.m_DestroyQueued = true;
            FrameDriver.QueueDestroy(obj);
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in FrameDriver.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_Components)
                    if (c is T t && !c.m_Destroyed) return t;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>()
        {
            // Climbs through inactive parents as well; Unity's GetComponentInParent skips inactive
            // GameObjects unless it is asked to include them.
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.m_GameObject.m_Components)
                    if (c is T found && !c.m_Destroyed) return found;
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        // Lifecycle bookkeeping for behaviours, kept here so that every component has it.
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnabledCalled;
        internal MessageTable m_Messages;
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null && m_Awoken && m_GameObject.activeInHierarchy)
                {
                    if (value) Lifecycle.Enable(this); else Lifecycle.Disable(this);
                }
            }
        }
        internal void SetEnabledSilently(bool value) { m_Enabled = value; }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var t = new T();
            t.name = typeof(T).Name;
            return t;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_ActiveSelf = true;
        private Transform m_Transform;
        /// <summary>A blank placeholder for a missing prefab or scene object (see Placeholder).</summary>
        internal bool m_Placeholder;
        /// <summary>An asset (a loaded prefab): it is never part of the running scene.</summary>
        internal bool m_Asset;
        internal bool m_InScene;

        /// <summary>
        /// A plain field, so any string is accepted as a tag; Unity rejects a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_Asset = asset;
            // Every GameObject gets a RectTransform here, where Unity gives a plain Transform to
            // objects that are not UI. Cloner.CopyTree relies on this when it casts both
            // transforms to RectTransform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) FrameDriver.Track(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_Asset) return false;
                for (var t = m_Transform; t != null; t = t.parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive) Lifecycle.Activate(this);
            else if (wasActive && !isActive) Lifecycle.Deactivate(this);
        }

        internal void SetActiveSilently(bool value) { m_ActiveSelf = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (m_Placeholder) Placeholder.FillFields(c);
            if (activeInHierarchy) Lifecycle.AwakeAndEnable(c);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            Lifecycle.Register(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            // A placeholder that lacks the type gets a new component added and returned; Unity's
            // GetComponent returns null here.
            if (m_Placeholder) return Placeholder.AddMissing(this, type);
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            var found = FindInChildren(this, typeof(T));
            // A placeholder with nothing found falls back to GetComponent, which adds the missing
            // component; Unity returns null instead.
            if (found == null && m_Placeholder) return GetComponent<T>();
            return (T)(object)found;
        }

        static Component FindInChildren(GameObject go, Type type)
        {
            if (!go.activeInHierarchy && !go.m_Asset) return null;
            foreach (var c in go.m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            for (int i = 0; i < go.m_Transform.childCount; i++)
            {
                var r = FindInChildren(go.m_Transform.m_Children[i].m_GameObject, type);
                if (r != null) return r;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(this, list, includeInactive);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (var child in go.m_Transform.m_Children) CollectInChildren(child.m_GameObject, list, includeInactive);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in FrameDriver.SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }
    }
}
