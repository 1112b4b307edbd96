/*
 * Loads a bird's GameObject from the pool under the gameplay entity root and keeps its
 * BirdCtrller. LoadModelObject resets the object's placement and initialises the controller. It
 * also hooks the controller's collectedCB so that it sets the flag Bird polls through IsGetGem.
 * SwitchBird passes a hit on to the controller. IsHit reads the controller, so LoadModelObject
 * must have run first.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class BirdModel : EntityModel
    {
        private BirdCtrller m_Ctrller;
        private bool m_GetGem;
        public BirdModel(ResLoader loader) : base(loader)
        {
            
        }

        public bool IsGetGem
        {
            get
            {
                return m_GetGem;
            }
        }

        public bool IsHit
        {
            get
            {
                return m_Ctrller.IsHit;
            }
        }

        public void LoadModelObject(string prefab, Vector3 startPos)
        {
            // With no loader, nothing is allocated, and ObjModel and the controller stay unset.
            if (m_Loader == null)
            {
                Log.e("Loader should not be null, check init logic.");
                return;
            }

            m_ObjModel = GameObjectPoolMgr.S.Allocate(prefab);
            m_ObjModel.transform.SetParent(GameplayMgr.S.trsRootEntity);
            m_ObjModel.name = prefab;
            m_ObjModel.transform.localRotation = Quaternion.identity;
            // startPos is taken as a local position under the entity root, not a world position.
            m_ObjModel.transform.localPosition = startPos;
            m_ObjModel.transform.localScale = Vector3.one;
            // Reset on each load because pooled objects are reused.
            m_GetGem = false;

            m_Ctrller = m_ObjModel.GetComponent<BirdCtrller>();
            m_Ctrller.Init();
            // The callback is the only place m_GetGem becomes true.
            m_Ctrller.collectedCB = () => {
                m_GetGem = true;
            };
        }

        public void SwitchBird()
        {
            if (m_ObjModel == null || m_Ctrller == null)
            {
                return;
            }
            
            m_Ctrller.OnHit();
        }
    }
}
