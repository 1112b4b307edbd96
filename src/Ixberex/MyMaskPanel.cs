/*
 * A dimming backdrop. On open the image's alpha is reset to 0, keeping its RGB, then faded to 0.6
 * over 0.4 s. On close it fades back to 0 over 0.4 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Ixberex
{
    public class MyMaskPanel : AbstractPanel
    {
        [SerializeField]
        private RawImage m_BgImage;
     

        protected override void OnOpen()
        {
            m_BgImage.color = new Color(m_BgImage.color.r, m_BgImage.color.g, m_BgImage.color.b, 0);
            m_BgImage.DOFade(0.6f, 0.4f);
        }

        protected override void OnClose()
        {
            m_BgImage.DOFade(0, 0.4f);
        }
    }
}
