/*
 * Drives the gameplay camera rig as a MonoBehaviour singleton: its root transform follows a
 * target, its child camera can zoom and its child shaker plays shakes. OnSingletonInit caches the
 * child Camera, the CameraShaker and the starting orthographic size, which SmoothCam and
 * ShakeExtraOnce then rely on. Following happens in LateUpdate only while a target has been set
 * with AddCamTarget and SetFollowState(true) has been called. Looping shakes share one reusable
 * instance: StartShakeCam creates or restarts it, StopShakeCam fades it and CleanCam releases it.
 */
using UnityEngine;
using DG.Tweening;
using Ixberex;
using EZCameraShake;

namespace SydaTia.Game
{
	public class GameCamMgr : TMonoSingleton<GameCamMgr>
	{
        #region const

        #endregion

        #region field variable

        public Camera gameplayCamera { get { return m_Cam; } }
        [SerializeField]
        private Transform m_TrsCamTarget;

        /// <summary>
        /// Added to the target position each frame; with the default the rig sits 0.5 units above
        /// and 2 units behind the target.
        /// </summary>
        [SerializeField]
        private Vector3 m_Offset = new Vector3(0, 0.5f, -2);
        /// <summary>
        /// Multiplied by Time.deltaTime to form the Lerp factor, which Vector3.Lerp clamps to 1; at
        /// 60 fps, 100 × 0.0167 ≈ 1.67 snaps the rig straight onto the target, so only values below
        /// about 60 give visible smoothing.
        /// </summary>
        [SerializeField]
        private float m_SmoothSpeed = 100;

        bool m_OpenFollow;

        [SerializeField]
        private Vector3 m_ShakeCamParams = new Vector3(2, 15, 0.1f);

        private Camera m_Cam;
        private CameraShaker m_Shaker;
        private CameraShakeInstance m_ShakeInstance;
        /// <summary>
        /// Orthographic size captured at init; SmoothCam multiplies this value, not the current
        /// size.
        /// </summary>
        private float m_BaseSize;

        public Vector3 camPosition
        {
            get { return this.transform.position; }
            set { this.transform.position = value; }
        }
        #endregion

        #region Mono method

        public override void OnSingletonInit()
        {
            m_Cam = GetComponentInChildren<Camera>();
            m_Shaker = GetComponentInChildren<CameraShaker>();
            m_BaseSize = m_Cam.orthographicSize;
            Log.i("InitCameraMgr");
        }

        public void SetFollowState(bool state)
        {
            m_OpenFollow = state;
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the target has already moved this frame when the
        /// rig catches up.
        /// </summary>
        private void LateUpdate()
        {
            if (m_TrsCamTarget != null && m_OpenFollow)
            {
                transform.position = Vector3.Lerp(transform.position, m_TrsCamTarget.position + m_Offset, m_SmoothSpeed * Time.deltaTime);
            }
        }
        #endregion

        /// <summary>
        /// Lets the shake instance be removed once it goes inactive and drops the reference, so the
        /// next StartShakeCam builds a fresh one.
        /// </summary>
        protected void CleanCam()
        {
            m_ShakeInstance.DeleteOnInactive = true;
            m_ShakeInstance = null;
        }

        public void AddCamTarget(Transform trsTarget)
        {
            m_TrsCamTarget = trsTarget;
        }

        public void StartShakeCam(float magn = 0.1f, float rough = 5f, float fadeInTime = 0.2f)
        {
            // A new instance has DeleteOnInactive turned off, so it survives a StopShakeCam
            // fade-out; later calls reuse it, changing only scale and roughness and fading it back
            // in.
            if (m_ShakeInstance == null)
            {
                m_ShakeInstance = CameraShaker.Instance.StartShake(magn, rough, fadeInTime);
                m_ShakeInstance.DeleteOnInactive = false;
            }
            else
            {
                m_ShakeInstance.ScaleMagnitude = magn;
                m_ShakeInstance.ScaleRoughness = rough;
                m_ShakeInstance.StartFadeIn(fadeInTime);
            }
        }

        public void StopShakeCam(float fadeOutTime = 0.2f)
        {
            if (m_ShakeInstance != null)
            {
                m_ShakeInstance.StartFadeOut(fadeOutTime);
            }
        }

        public void SmoothCam(float sizeRate, float duration = 0.3f)
        {
            if (m_Cam != null)
            {
                // The target size is relative to the size at init: base 5 with rate 1.2 tweens to
                // 6, and rate 1 restores the base.
                m_Cam.DOOrthoSize(m_BaseSize * sizeRate, duration);
            }
        }

        public void ShakeExtraOnce(float magn = 0.1f, float rough = 5f, float fadeTime = 0.2f)
        {
            // One-shot shake that uses fadeTime for both fade in and fade out, with position and
            // rotation influence copied from the shaker's defaults.
            var shakeIns = CameraShaker.Instance.ShakeOnce(magn, rough, fadeTime, fadeTime);
            shakeIns.PositionInfluence = m_Shaker.DefaultPosInfluence;
            shakeIns.RotationInfluence = m_Shaker.DefaultRotInfluence;
        }
    }
}
