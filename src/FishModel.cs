/*
 * Takes a fish object from the pool, places it under FishMgr's fish root at the start position,
 * scales it by the current map's fish size rate and prepares its shadow sprite and quality. Other
 * components reach the object's FishAnimBinder through modelRenderer.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class FishModel : EntityModel
    {
        private FishAnimBinder m_AnimBinder;

        public FishModel(ResLoader loader) : base(loader)
        {
        }

        public FishAnimBinder modelRenderer
        {
            get { return m_AnimBinder; }
        }

        public void LoadModelObject(string prefab, TDFish data, Vector3 startPos)
        {
            if (m_Loader == null)
            {
                Log.e("Loader should not be null, check init logic.");
                return;
            }

            // Fallback size when the current level has no map row.
            float scale = 0.5f;
            TDMap map = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel);
            if (map != null)
            {
                scale = map.fishSizeRate;
            }

            m_ObjModel = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(prefab);
            // An empty pool result leaves m_AnimBinder null, so later components get no binder.
            if (m_ObjModel == null)
            {
                return;
            }
            m_ObjModel.transform.SetParent(TMonoSingleton<FishMgr>.S.trsFishRoot);
            m_ObjModel.name = prefab;
            m_ObjModel.transform.localRotation = Quaternion.identity;
            // Local to the fish root, so startPos is in the root's space.
            m_ObjModel.transform.localPosition = startPos;
            // Only x and y are scaled; z stays 1 for the flat sprites.
            m_ObjModel.transform.localScale = new Vector3(scale, scale, 1f);
            
            m_AnimBinder = m_ObjModel.GetComponent<FishAnimBinder>();
            m_AnimBinder.LoadSprite(m_Loader, data.fishShadow);
            m_AnimBinder.SetShadowState(true);
            m_AnimBinder.SwitchQuality(true);
        }
    }
}
