/*
 * A singleton registry that gives each registered entity an increasing ID and ticks them in
 * registration order. Unregistering removes the entity and disposes it.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// 实体管理器：所有需要update生命的实体都需要注册和反注册，特点需要Tick的对象
	/// </summary>
	public class EntityMgr : TSingleton<EntityMgr> 
	{
		List<EntityBase> _entities = new List<EntityBase>();
		private int _nCounter = 0;

		public void RegisterEntity(EntityBase entity)
		{
			// IDs start at 0 and only increase, so an unregistered entity's ID is not given out
			// again.
			entity.EntityID = _nCounter++;
			_entities.Add(entity);
		}

		public void UnRegisterEntity(EntityBase entity)
		{
			_entities.Remove(entity);
            entity.Dispose();
		}

		public void Tick(float fDeltaTime)
		{
            // Count is read on every pass, so entities added during this loop are ticked in the
            // same pass.
            for (int i = 0; i < _entities.Count; i++)
			{
                _entities[i].Tick(fDeltaTime);
			}
		}
	}

}
