/*
 * Fades a full-screen mask image in when opened and out on request, then hides and closes the
 * panel. The fade-in length comes from args[0], with 1 second as the default. CloseSelf takes its
 * own fade-out length and starts the hide animation only once the mask is transparent.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class LoadingPanel : AbstractAnimPanel
    {
        [SerializeField] Image m_ImgMask = null;

        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            // Stops any running fade so it cannot fight the new one; Color.clear also zeroes the
            // RGB, so the mask fades in as black.
            m_ImgMask.DOKill(false);
            m_ImgMask.color = Color.clear;

            float duration = 1.0f;
            if (args != null && args.Length > 0)
            {
                duration = float.Parse(args[0].ToString());
            }

            m_ImgMask.DOFade(1.0f, duration);
        }

        public void CloseSelf(float duration)
        {
            m_ImgMask.DOKill(false);
            m_ImgMask.DOFade(0.0f, duration)
                .OnComplete(()=> {
                    HideSelfWithAnim();
                });
        }

        protected override void OnPanelShowComplete()
        {
            base.OnPanelShowComplete();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }
    }
}
