// Stand-in for the game engine (UnityEngine): the frame loop. This is not engine API: the host
// example and the tests call FrameDriver.Step to run one frame of game time, in this order:
// input and library hooks, Start, Update, coroutines, library late hooks, LateUpdate, and then the
// destroys queued during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameDriver
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();

        /// <summary>Library hooks run before Start and Update (input), and after Update (tweens, animation).</summary>
        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;

        /// <summary>Every scene object, from its making until it is destroyed.</summary>
        internal static void Track(GameObject go) { s_Objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
                if (!s_Objects[i].m_Destroyed) yield return s_Objects[i];
        }
        internal static void QueueDestroy(Object obj) { s_DestroyQueue.Add(obj); }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            BeforeUpdate?.Invoke();

            var behaviours = Lifecycle.Snapshot();
            foreach (var b in behaviours)
                if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    b.m_Messages.Invoke(b, "Start");
                }
            foreach (var b in behaviours)
                if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) b.m_Messages.Update?.Invoke(b);

            Coroutines.Resume();
            AfterUpdate?.Invoke();

            foreach (var b in behaviours)
                if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) b.m_Messages.LateUpdate?.Invoke(b);

            ProcessDestroys();
            Time.frameCount++;
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause(bool) to every behaviour.</summary>
        public static void SetApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        /// <summary>The app gains (true) or loses (false) the focus: OnApplicationFocus(bool) to every behaviour.</summary>
        public static void SetApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        static void Broadcast(string message, bool value)
        {
            foreach (var b in Lifecycle.Snapshot())
            {
                if (!b.isActiveAndEnabled || b.m_Destroyed) continue;
                for (var t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(bool) }, null);
                    if (m == null) continue;
                    try { m.Invoke(b, new object[] { value }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    break;
                }
            }
        }

        /// <summary>Runs frames of deltaTime until seconds of game time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        static void ProcessDestroys()
        {
            while (s_DestroyQueue.Count > 0)
            {
                var list = new List<Object>(s_DestroyQueue);
                s_DestroyQueue.Clear();
                foreach (var obj in list) DestroyNow(obj);
            }
            s_Objects.RemoveAll(go => go.m_Destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Lifecycle.Deactivate(go);
                DestroyTree(go);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.isActiveAndEnabled && c.m_Awoken) Lifecycle.Disable(b);
                if (c.m_Awoken) c.m_Messages?.Invoke(c, "OnDestroy");
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
                Lifecycle.Unregister(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_Awoken) c.m_Messages?.Invoke(c, "OnDestroy");
                c.m_Destroyed = true;
                Lifecycle.Unregister(c);
            }
            go.m_Destroyed = true;
            foreach (var child in go.transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
        }
    }

    /// <summary>The engine's messages (Awake, OnEnable, Start, Update, ...) found by name on a behaviour's class.</summary>
    internal sealed class MessageTable
    {
        static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();
        /// <summary>
        /// Only these seven messages are ever sent by this stub, unlike Unity, which also calls
        /// FixedUpdate and the physics, collision, trigger and rendering messages.
        /// </summary>
        static readonly string[] s_Names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        readonly Dictionary<string, Action<Component>> m_Methods = new Dictionary<string, Action<Component>>();
        public Action<Component> Update;
        public Action<Component> LateUpdate;

        public static MessageTable For(Type type)
        {
            if (s_Tables.TryGetValue(type, out var t)) return t;
            t = new MessageTable();
            foreach (var n in s_Names)
            {
                for (var ty = type; ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
                {
                    // Only a method with no parameters is found here, and its return value is
                    // dropped. So an IEnumerator Start is called but its body never runs, unlike
                    // Unity, which runs it as a coroutine.
                    var m = ty.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null) { t.m_Methods[n] = Compile(type, m); break; }
                }
            }
            t.m_Methods.TryGetValue("Update", out t.Update);
            t.m_Methods.TryGetValue("LateUpdate", out t.LateUpdate);
            s_Tables[type] = t;
            return t;
        }

        static Action<Component> Compile(Type type, MethodInfo m)
        {
            var p = Expression.Parameter(typeof(Component));
            var call = Expression.Lambda<Action<Component>>(Expression.Call(Expression.Convert(p, type), m), p).Compile();
            return c =>
            {
                try { call(c); }
                catch (Exception e) { Debug.LogException(e); }
            };
        }

        public void Invoke(Component c, string n)
        {
            if (m_Methods.TryGetValue(n, out var m)) m(c);
        }
    }

    /// <summary>Awake, OnEnable and OnDisable as objects are added, activated and deactivated.</summary>
    internal static class Lifecycle
    {
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_Added = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_Removed = new HashSet<MonoBehaviour>();

        public static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                c.m_Messages = MessageTable.For(c.GetType());
                s_Added.Add(mb);
            }
        }

        public static void Unregister(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                s_Removed.Add(mb);
                Coroutines.StopAll(mb);
            }
        }

        public static List<MonoBehaviour> Snapshot()
        {
            if (s_Removed.Count > 0) { s_Behaviours.RemoveAll(b => s_Removed.Contains(b)); s_Removed.Clear(); }
            if (s_Added.Count > 0) { foreach (var b in s_Added) if (!b.m_Destroyed) s_Behaviours.Add(b); s_Added.Clear(); }
            return new List<MonoBehaviour>(s_Behaviours);
        }

        public static void AwakeAndEnable(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                c.m_Messages?.Invoke(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy) Enable(b);
        }

        public static void Enable(Behaviour b)
        {
            if (b.m_EnabledCalled) return;
            b.m_EnabledCalled = true;
            b.m_Messages?.Invoke(b, "OnEnable");
        }

        public static void Disable(Behaviour b)
        {
            if (!b.m_EnabledCalled) return;
            b.m_EnabledCalled = false;
            b.m_Messages?.Invoke(b, "OnDisable");
        }

        public static void Activate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !go.activeInHierarchy) continue;
                AwakeAndEnable(c);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.activeSelf && go.activeInHierarchy) Activate(child.m_GameObject);
        }

        public static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.enabled && c.m_Awoken) Disable(b);
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.activeSelf) Deactivate(child.m_GameObject);
        }
    }

    /// <summary>Coroutines: run to the first yield at once, then resumed each frame after Update.</summary>
    internal static class Coroutines
    {
        sealed class Routine
        {
            public MonoBehaviour Owner;
            public Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public float WaitUntil;
            public int NotBeforeFrame;
            public Routine WaitFor;
            public Coroutine Handle;
            public bool Done;
        }

        static readonly List<Routine> s_Routines = new List<Routine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { Owner = owner, Handle = new Coroutine() };
            r.Stack.Push(routine);
            s_Routines.Add(r);
            Advance(r);
            return r.Handle;
        }

        public static void Stop(MonoBehaviour owner, Coroutine handle)
        {
            foreach (var r in s_Routines) if (r.Owner == owner && r.Handle == handle) r.Done = true;
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (var r in s_Routines) if (ReferenceEquals(r.Owner, owner)) r.Done = true;
        }

        public static void Resume()
        {
            foreach (var r in s_Routines.ToArray())
            {
                if (r.Done || Time.time < r.WaitUntil || Time.frameCount < r.NotBeforeFrame) continue;
                if (r.WaitFor != null && !r.WaitFor.Done) continue;
                Advance(r);
            }
            s_Routines.RemoveAll(r => r.Done);
        }

        static void Advance(Routine r)
        {
            while (!r.Done && r.Stack.Count > 0)
            {
                var top = r.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); r.Done = true; break; }
                if (!more) { r.Stack.Pop(); continue; }
                // A WaitForEndOfFrame is handled like null below and resumes on the next frame,
                // unlike Unity, which resumes it at the end of the same frame.
                var y = top.Current;
                if (y is IEnumerator nested) { r.Stack.Push(nested); continue; }
                r.NotBeforeFrame = Time.frameCount + 1; // null or any other object: the next frame
                r.WaitUntil = y is WaitForSeconds w ? Time.time + w.m_Seconds : 0;
                r.WaitFor = y is Coroutine c ? s_Routines.Find(o => o.Handle == c) : null;
                return;
            }
            if (r.Stack.Count == 0) r.Done = true;
        }
    }
}
