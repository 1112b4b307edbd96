// Stand-in for the Spine runtime's engine components (namespace Spine.Unity): the skeleton
// renderers draw nothing; their animation state advances each frame in Update by the scaled frame
// time. A SkeletonRenderer's object gets a MeshRenderer, as the real one requires.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject { }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] public Skeleton skeleton = new Skeleton();

        public Skeleton Skeleton { get { return skeleton; } }

        /// <summary>overwrite: a new skeleton (and animation state) for a changed data asset.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (overwrite) skeleton = new Skeleton();
        }

        void Awake()
        {
            if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;
        AnimationState m_State = new AnimationState();

        public AnimationState AnimationState { get { return m_State; } }

        public override void Initialize(bool overwrite)
        {
            base.Initialize(overwrite);
            if (overwrite) m_State = new AnimationState();
        }

        void Update() { m_State.Update(Time.deltaTime * timeScale); }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        AnimationState m_State = new AnimationState();

        public AnimationState AnimationState { get { return m_State; } }

        public void Initialize(bool overwrite)
        {
            if (overwrite) m_State = new AnimationState();
        }

        void Update() { m_State.Update(Time.deltaTime); }
    }

    public static class SkeletonExtensions
    {
        /// <summary>The bone's world position: every bone sits at the origin of the skeleton's transform.</summary>
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
        {
            return spineGameObjectTransform.position;
        }
    }
}
