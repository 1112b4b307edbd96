// Stand-in for the EZCameraShake library (namespace EZCameraShake): it keeps the shakes' values and
// moves nothing. Instance is the last shaker awoken, or one made on first use when there is none.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public float Magnitude, Roughness, FadeInDuration, FadeOutDuration;
        public bool DeleteOnInactive = true;
        public Vector3 PositionInfluence, RotationInfluence;
        public float ScaleMagnitude { get; set; } = 1f;
        public float ScaleRoughness { get; set; } = 1f;

        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            Magnitude = magnitude;
            Roughness = roughness;
            FadeInDuration = fadeInTime;
            FadeOutDuration = fadeOutTime;
        }

        public void StartFadeIn(float fadeInTime) { FadeInDuration = fadeInTime; }
        public void StartFadeOut(float fadeOutTime) { FadeOutDuration = fadeOutTime; }
    }

    public class CameraShaker : MonoBehaviour
    {
        static CameraShaker s_Instance;

        public static CameraShaker Instance
        {
            get
            {
                if (s_Instance == null) new GameObject("CameraShaker").AddComponent<CameraShaker>();
                return s_Instance;
            }
        }

        public Vector3 DefaultPosInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        public Vector3 DefaultRotInfluence = new Vector3(1f, 1f, 1f);

        void Awake() { s_Instance = this; }

        /// <summary>A shake that goes on until it is faded out.</summary>
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            return ShakeOnce(magnitude, roughness, fadeInTime, 0f);
        }

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            return new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime)
            {
                PositionInfluence = DefaultPosInfluence,
                RotationInfluence = DefaultRotInfluence,
            };
        }
    }
}
