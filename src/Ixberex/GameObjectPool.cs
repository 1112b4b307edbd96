using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Named pools of prefab instances. Allocate gives an active instance (at first under its
    /// pool's root, where the caller moves it from); Recycle deactivates it and puts it back under
    /// that root.
    /// </summary>
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private Dictionary<string, GameObjectPool> m_Pools = new Dictionary<string, GameObjectPool>();

        public void AddPool(string name, GameObject prefab, int maxCount, int initCount)
        {
            CreatePool(name, prefab, maxCount, initCount, null);
        }

        /// <summary>
        /// A pool already made under this name is kept and returned. Without a strategy the
        /// pool's root sits under this manager.
        /// </summary>
        public GameObjectPool CreatePool(string name, GameObject prefab, int maxCount, int initCount, UIPoolStrategy strategy)
        {
            GameObjectPool pool;
            if (!m_Pools.TryGetValue(name, out pool))
            {
                Transform root = new GameObject(name).transform;
                root.SetParent(strategy == null ? transform : strategy.GetRootParent(prefab), false);
                pool = new GameObjectPool(prefab, root, maxCount, initCount);
                m_Pools.Add(name, pool);
            }
            return pool;
        }

        public GameObject Allocate(string name)
        {
            GameObjectPool pool;
            return m_Pools.TryGetValue(name, out pool) ? pool.Allocate() : null;
        }

        /// <summary>
        /// An object of no pool here (its pool removed) is destroyed.
        /// </summary>
        public void Recycle(GameObject obj)
        {
            foreach (GameObjectPool pool in m_Pools.Values)
            {
                if (pool.Contains(obj))
                {
                    pool.Recycle(obj);
                    return;
                }
            }
            Destroy(obj);
        }

        /// <summary>
        /// Destroys the pool's root and the instances kept in it; with destroy, also the instances
        /// still out in use.
        /// </summary>
        public void RemovePool(string name, bool destroy)
        {
            GameObjectPool pool;
            if (m_Pools.TryGetValue(name, out pool))
            {
                m_Pools.Remove(name);
                pool.Clear(destroy);
            }
        }
    }

    /// <summary>
    /// Instances of one prefab: up to maxCount are kept for reuse, initCount made at once.
    /// </summary>
    public class GameObjectPool
    {
        private GameObject m_Prefab;
        private Transform m_Root;
        private int m_MaxCount;
        private Stack<GameObject> m_Cache = new Stack<GameObject>();
        private HashSet<GameObject> m_Objects = new HashSet<GameObject>();

        public GameObjectPool(GameObject prefab, Transform root, int maxCount, int initCount)
        {
            m_Prefab = prefab;
            m_Root = root;
            m_MaxCount = maxCount;
            for (int i = 0; i < initCount; i++)
            {
                Recycle(Create());
            }
        }

        public GameObject Allocate()
        {
            GameObject obj = m_Cache.Count > 0 ? m_Cache.Pop() : Create();
            obj.SetActive(true);
            return obj;
        }

        public void Recycle(GameObject obj)
        {
            obj.SetActive(false);
            obj.transform.SetParent(m_Root, false);
            if (m_Cache.Count < m_MaxCount)
            {
                m_Cache.Push(obj);
            }
            else
            {
                m_Objects.Remove(obj);
                Object.Destroy(obj);
            }
        }

        public bool Contains(GameObject obj)
        {
            return m_Objects.Contains(obj);
        }

        public void Clear(bool destroyInUse)
        {
            if (destroyInUse)
            {
                foreach (GameObject obj in m_Objects)
                {
                    Object.Destroy(obj);
                }
            }
            Object.Destroy(m_Root.gameObject);
            m_Objects.Clear();
            m_Cache.Clear();
        }

        private GameObject Create()
        {
            GameObject obj = Object.Instantiate(m_Prefab, m_Root, false);
            m_Objects.Add(obj);
            return obj;
        }
    }

    /// <summary>
    /// Strategy for pools of UI elements: their root sits beside the template, under the same UI
    /// parent, so that instances stay inside the UI while they wait.
    /// </summary>
    public class UIPoolStrategy : TSingleton<UIPoolStrategy>
    {
        public Transform GetRootParent(GameObject prefab)
        {
            return prefab.transform.parent;
        }
    }
}
