/*
 * A temporary tutorial hint in which a hand image moves along the configured points on a looping
 * 2-second path. The panel hides itself after the third completed pass or on any touch. While it
 * is open it listens to EasyTouch touch starts. That handler is detached when hiding begins, and
 * the panel closes itself when the hide animation completes.
 */
using UnityEngine;
using Ixberex;
using HedgehogTeam.EasyTouch;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class TempGuidePanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_Hand;

        [SerializeField]
        private Image m_ImgWave;
        
        [SerializeField]
        private Button m_BtnCloseMask;

        private int m_Count;

        public Vector3[] points;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Count = 0;
            m_BtnCloseMask.gameObject.SetActive(false);
            m_ImgWave.gameObject.SetActive(false);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            EasyTouch.On_TouchStart += OnTouchStart;

            if (points != null && points.Length > 0)
            {
                // The path uses CatmullRom smoothing in Full3D mode and restarts from the first
                // point on every loop.
                m_Hand.GetComponent<RectTransform>().DOLocalPath(points, 2, pathType: PathType.CatmullRom, pathMode: PathMode.Full3D)
                    .SetLoops(-1, LoopType.Restart)
                    .OnStepComplete(() =>
                        {
                            m_Count++;
                            // m_Count is reset only in OnUIInit. Passes count 1, 2 and 3, and the
                            // third completed pass triggers the hide.
                            if (m_Count > 2)
                            {
                                HideSelfWithAnim();
                                // Killing the hand tween stops further step callbacks from asking
                                // to hide again.
                                m_Hand.GetComponent<RectTransform>().DOKill();
                            }
                        });
            }            
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnCloseMask.onClick.RemoveAllListeners();
        }

        protected override void OnPanelHideBegin()
        {
            base.OnPanelHideBegin();
            // Unsubscribing when hiding begins stops touches during the hide animation from
            // calling HideSelfWithAnim again.
            EasyTouch.On_TouchStart -= OnTouchStart;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        private void OnTouchStart(Gesture ges)
        {
            HideSelfWithAnim();
            m_Hand.GetComponent<RectTransform>().DOKill();
        }
    }
}
