/*
 * Drives a fish's Spine animations through the FishAnimBinder on its model. Start loads the
 * animation assets, PlayCatchAnim plays the caught clip stretched to a given duration, and a
 * completion callback can be hooked and is removed again on destroy.
 */
using Ixberex;
using Spine;
using UnityEngine;

namespace SydaTia.Game
{
    public class FishAnim : BaseComponent
    {
        private FishAnimBinder m_AnimBinder;
        private TDFish m_Data;
        private ResLoader m_Loader;

        private AnimationState.TrackEntryDelegate m_Callback;

        public FishAnim(FishModel model, TDFish data, ResLoader loader)
        {
            m_Data = data;
            m_Loader = loader;
            // The binder comes from the model, so the model must be loaded before this component
            // is built.
            m_AnimBinder = model.modelRenderer;
        }

        public override void Start()
        {
            base.Start();
            m_AnimBinder.LoadAnim(m_Loader, m_Data.fishAnimationShadow, m_Data.fishAnimation, m_Data, m_Data.needScale, m_Data.jumpScale);
        }

        public void PlayCatchAnim(float dur)
        {
            if (m_AnimBinder != null)
            {
                m_AnimBinder.SetShadowState(false);
                // The clip time is overwritten below, so the time scale is always 1 / dur, e.g.
                // dur 2.5 gives 0.4 and dur 0.8 gives 1.25.
                var time = m_AnimBinder.animUp.AnimationState.SetAnimation(0, m_Data.caughtAnim, false).AnimationTime;
                time = 1;
                m_AnimBinder.animUp.AnimationState.TimeScale = (time / dur);
            }
        }

        public void FaceToDir(Vector3 dir)
        {
            if (m_AnimBinder != null)
            {
            	// Rotates only the upper animation so its up axis points along dir.
            	m_AnimBinder.animUp.transform.rotation = Quaternion.LookRotation(m_AnimBinder.transform.forward, dir);
            }
        }

        public void SetUpFinishCallback(AnimationState.TrackEntryDelegate onComplete)
        {
            // Only the delegate from the latest call is kept for removal in OnDestory.
            m_Callback = onComplete;
            m_AnimBinder.animUp.AnimationState.Complete += onComplete;
        }

        public override void OnDestory()
        {
            base.OnDestory();
            if (m_Callback != null)
            {
                m_AnimBinder.animUp.AnimationState.Complete -= m_Callback;
            }
        }
    }
}
