using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// An entity of the game world, ticked by EntityMgr with its components. It registers itself
    /// when made, starts on its first tick, and leaves after DestorySelf.
    /// </summary>
    public class EntityBase
    {
        public int EntityID;
        protected EntityStateEnum _eEntityState = EntityStateEnum.None;
        private List<BaseComponent> m_Components = new List<BaseComponent>();

        public EntityBase()
        {
            TSingleton<EntityMgr>.S.RegisterEntity(this);
        }

        protected T AddComponent<T>(T comp) where T : BaseComponent
        {
            comp.InitComponent(this);
            m_Components.Add(comp);
            return comp;
        }

        protected virtual void Start()
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].Start();
            }
        }

        public virtual void Tick(float dt)
        {
            if (_eEntityState == EntityStateEnum.None)
            {
                _eEntityState = EntityStateEnum.Active;
                Start();
            }
            for (int i = 0; i < m_Components.Count && _eEntityState == EntityStateEnum.Active; i++)
            {
                m_Components[i].Tick(dt);
            }
        }

        /// <summary>
        /// Stops the entity at once; it is unregistered and disposed on the next frame, so the
        /// caller may still read it after this call.
        /// </summary>
        public static void DestorySelf(EntityBase entity)
        {
            if (entity == null || entity._eEntityState == EntityStateEnum.Dead)
            {
                return;
            }
            entity._eEntityState = EntityStateEnum.Dead;
            TMonoSingleton<Timer>.S.Post2Scale(count => TSingleton<EntityMgr>.S.UnRegisterEntity(entity), 0f);
        }

        public void Dispose()
        {
            OnDesotrySelf();
            for (int i = 0; i < m_Components.Count; i++)
            {
                m_Components[i].OnDestory();
            }
            DisposeGC();
        }

        protected virtual void OnDesotrySelf()
        {
        }

        protected virtual void DisposeGC()
        {
            m_Components.Clear();
        }
    }
}
