/*
 * One button of the in-game bottom bar. Init must run first: it caches the background Image and
 * its original sprite, sets the title to the GameObject name in upper case, and starts the
 * through-button checker. SetSelect swaps the background between the cached sprite and
 * m_SprSelect, so it relies on that cache. The red point stays hidden unless SetRedChecker gets a
 * non-null checker.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class GamingBottomBtn : MonoBehaviour
    {
        [SerializeField]
        private Text m_TitleText;

        [SerializeField]
        private Image m_IconImage;

        [SerializeField]
        private Sprite m_SprSelect;

        [SerializeField]
        private RedPoint m_RedPoint;

        [SerializeField]
        private Button m_BgButton;

        [SerializeField]
        private GamingThroughBtn m_ThroughButton;

        private Image m_ImgBG;

        private Sprite m_SprOrigin;

        public Button Button { get{ return m_BgButton; } }

        public GamingThroughBtn ThroughButton { get { return m_ThroughButton; } }

        public void Init(Sprite iconImage, GamingThroughBtn.ThroughType type, EventID eventId, 
            GamingThroughBtn.ThroughChecker checker, GamingThroughBtn.PriceChecker pchecker)
        {
            m_ImgBG = this.GetComponent<Image>();
            m_SprOrigin = m_ImgBG.sprite;

            m_TitleText.text = gameObject.name.ToUpper() ;
            m_IconImage.sprite = iconImage;
            m_IconImage.SetNativeSize();
            this.m_RedPoint.gameObject.SetActive(false);
            m_ThroughButton.Open(type);
            // Passes OnChooseGameBottom as a second event alongside the caller's event, for both
            // this checker and the red-point checker.
            m_ThroughButton.StartChecker(eventId, EventID.OnChooseGameBottom, checker, pchecker);
        }

        public void SetRedChecker(EventID eventId, RedPoint.RedPointChecker checker)
        {
            if (checker != null)
            {
                this.m_RedPoint.gameObject.SetActive(true);
                m_RedPoint.StartChecker(eventId, EventID.OnChooseGameBottom, checker);
            }
        }

        public void SetSelect(bool isSelect)
        {
            m_ImgBG.sprite = isSelect? m_SprSelect : m_SprOrigin;
        }
    }
}
