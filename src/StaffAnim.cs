/*
 * Wraps the cat's Spine skeleton. Type 1 uses animation and bone names starting with "b_", and
 * every other type uses "f_". LoadAnim must run first: it picks up the SkeletonAnimation from the
 * instantiated object and starts the looping idle, and every other method reads that skeleton.
 */
using Spine.Unity;
using UnityEngine;

namespace SydaTia.Game
{
    public class StaffAnim
    {
        private StaffModel _model;
        private SkeletonAnimation _Anim;

        private int m_type;

        public StaffAnim(StaffModel model, int type)
        {
            _model = model;
            this.m_type = type;
        }

        public SkeletonAnimation Anim
        {
            get { return _Anim; }
        }

        public void LoadAnim(GameObject modelObj)
        {
            _Anim = modelObj.GetComponent<SkeletonAnimation>();
            PlayIdleAnim();
        }

        public void PlayIdleAnim()
        {
            if (m_type == 1)
            {
                _Anim.AnimationState.SetAnimation(0, "b_cat_1", true);
            }
            else
            {
                _Anim.AnimationState.SetAnimation(0, "f_cat_1", true);
            }

        }

        /// <summary>
        /// The catch animation plays once on track 0, and the idle loop is queued to follow it.
        /// </summary>
        public void PlayFishAnim()
        {
            if (m_type == 1)
            {
                _Anim.AnimationState.SetAnimation(0, "b_cat_2", false);
                _Anim.AnimationState.AddAnimation(0, "b_cat_1", true, 0);
            }
            else
            {
                _Anim.AnimationState.SetAnimation(0, "f_cat_2", false);
                _Anim.AnimationState.AddAnimation(0, "f_cat_1", true, 0);
            }
        }

        public Vector3 GetFishNodePos()
        {
            Spine.Bone bone;
            if (m_type == 1)
            {
                bone = _Anim.skeleton.FindBone("b_fish");
            }
            else
            {
                bone = _Anim.skeleton.FindBone("f_fish");
            }
            // The bone's world transform is refreshed first, then converted to a world position
            // through the model's transform.
            bone.Update();
            var worldPos = bone.GetWorldPosition(_model.GetTrans());
            return worldPos;
        }

        public void SetSkin(string skin)
        {
            _Anim.Skeleton.SetSkin(skin);//set the skin
            _Anim.Skeleton.SetSlotsToSetupPose();//apply the skin
            // Applies the running animations to the skeleton straight after the slot reset.
            _Anim.AnimationState.Apply(_Anim.Skeleton);
        }

    }
}
