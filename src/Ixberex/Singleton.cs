using System;
using System.Reflection;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Plain singleton: S makes the one instance on first use.
    /// </summary>
    public class TSingleton<T> where T : TSingleton<T>, new()
    {
        protected static T m_Instance;

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                    m_Instance.OnSingletonInit();
                }
                return m_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }

    /// <summary>
    /// Hierarchy path of the object a mono singleton lives on, e.g. "[App]/ApplicationMgr".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TMonoSingletonAttribute : Attribute
    {
        private string m_Path;

        public TMonoSingletonAttribute(string path)
        {
            m_Path = path;
        }

        public string path { get { return m_Path; } }
    }

    public abstract class MonoSingleton : MonoBehaviour
    {
        public static bool isApplicationQuit = false;
    }

    /// <summary>
    /// Singleton component. S finds it in the scene, or makes its object at the attribute's path
    /// (the class name without one) from the prefab of the class's name, and then runs
    /// OnSingletonInit once.
    /// </summary>
    public abstract class TMonoSingleton<T> : MonoSingleton where T : TMonoSingleton<T>
    {
        protected static T m_Instance;

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    T instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = CreateInstance();
                    }
                    // Awake of a new instance may already have asked for S and set it up.
                    if (m_Instance == null)
                    {
                        m_Instance = instance;
                        m_Instance.OnSingletonInit();
                    }
                }
                return m_Instance;
            }
        }

        private static T CreateInstance()
        {
            TMonoSingletonAttribute attr = typeof(T).GetCustomAttribute<TMonoSingletonAttribute>();
            string[] parts = (attr != null ? attr.path : typeof(T).Name).Split('/');

            Transform parent = null;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                Transform node = parent == null ? FindRoot(parts[i]) : parent.Find(parts[i]);
                if (node == null)
                {
                    node = new GameObject(parts[i]).transform;
                    node.SetParent(parent, false);
                }
                parent = node;
            }

            GameObject prefab = Resources.Load<GameObject>(typeof(T).Name);
            GameObject obj = prefab != null ? Instantiate(prefab, parent, false) : new GameObject();
            obj.name = parts[parts.Length - 1];
            if (prefab == null)
            {
                obj.transform.SetParent(parent, false);
            }

            return obj.AddMissingComponent<T>();
        }

        private static Transform FindRoot(string name)
        {
            GameObject obj = GameObject.Find(name);
            return obj == null ? null : obj.transform;
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
