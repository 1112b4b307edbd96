/*
 * Drives the boat's Spine skeleton for the current carrier level. It swaps in that level's
 * skeleton data asset from TDCarrierTable, scales the object and camera to match, and plays the
 * idle, tank and level-up visuals. The stored level is zero-based, while table rows and animation
 * names use level + 1. LoadAnim must run before any Play or GetTankBone call, because those use
 * _Anim, which LoadAnim assigns.
 */
using Ixberex;
using Spine.Unity;
using UnityEngine;

namespace SydaTia.Game
{
    public class BoatAnim
    {
        private BoatModel _model;
        private SkeletonAnimation _Anim;

        private int m_Level;

        private ResLoader m_loader;

        public BoatAnim(BoatModel model, ResLoader loader)
        {
            _model = model;
            m_loader = loader; ;
        }

        public SkeletonAnimation Anim
        {
            get { return _Anim; }
        }

        public void LoadAnim(GameObject modelObj,int level)
        {
            m_Level = level;

            // The clamp keeps the lookup of level + 1 within table rows 1 to count.
            m_Level = Mathf.Clamp(m_Level, 0, TDCarrierTable.count - 1);

            _Anim = modelObj.GetComponent<SkeletonAnimation>();
            LoadBoatAnim(m_Level);
            PlayIdleAnim();
        }

        private void LoadBoatAnim(int level)
        {

            var data = TDCarrierTable.GetData(level + 1);
            var dataAsset = m_loader.LoadSync((string)data.carrierRes) as SkeletonDataAsset;

            _Anim.skeletonDataAsset = dataAsset;
            // Initialize(true) rebuilds the skeleton from the newly assigned data asset.
            _Anim.Initialize(true);

            _Anim.transform.localScale = new Vector3(data.needScale, data.needScale,1);


            // The camera is smoothed to the same scale factor as the boat.
            TMonoSingleton<GameCamMgr>.S.SmoothCam(data.needScale);

        }
            
        public void PlayIdleAnim()
        {
              // Example: level 2 loops "boat_3_cs" on track 0.
              _Anim.AnimationState.SetAnimation(0, "boat_"+(m_Level+1)+"_cs", true);
        }

        public void PlayTankAnim()
        {
            // Plays once on track 1, on top of the idle loop on track 0.
            _Anim.AnimationState.SetAnimation(1, "boat_" + (m_Level + 1) + "_yx", false);
        }

        public Spine.Bone GetTankBone()
        {
            return _Anim.skeleton.FindBone("boat_" + (m_Level + 1) + "_yx");
        }

        public void LevelUp()
        {

            // The level is read back from saved data rather than incremented. Calling this at an
            // unchanged level just reloads the same skeleton and replays the effect.
            m_Level = (int)DataClassHandler<GameData>.data.coreData.coreLvl;

            m_Level = Mathf.Clamp(m_Level, 0, TDCarrierTable.count - 1);

            LoadBoatAnim(m_Level);
            PlayLevelUpEffect();
            PlayIdleAnim();


        }

        public void PlayLevelUpEffect()
        {
            TMonoSingleton<EffectControl>.S.PlayBoatUpEffect(_model.TrsModel,1);
        }

    }
}
