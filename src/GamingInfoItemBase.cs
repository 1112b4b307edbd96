using System;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// An icon of the side bar (a box, a fish star, a task or the spin bonus): background, icon,
    /// a text, and the action of a tap.
    /// </summary>
    public class GamingInfoItemBase : MonoBehaviour
    {
        public Image imgBG;
        public Image imgIcon;
        public Text txtProgress;

        [SerializeField]
        private Button m_Button;

        public void SetTitleIcon(AbstractPanel panel, string bgSprite, string iconSprite, string rankText)
        {
            imgBG.sprite = panel.FindSprite(bgSprite, true);
            imgIcon.sprite = panel.FindSprite(iconSprite, true);
            txtProgress.gameObject.SetActive(rankText != null);
            txtProgress.text = rankText ?? "";
        }

        public void SetItem(Action onClick)
        {
            m_Button.onClick.RemoveAllListeners();
            m_Button.onClick.AddListener(() => onClick());
        }

        /// <summary>
        /// Takes the look of another icon.
        /// </summary>
        public void ItemClone(GamingInfoItemBase source)
        {
            imgBG.sprite = source.imgBG.sprite;
            imgIcon.sprite = source.imgIcon.sprite;
            txtProgress.gameObject.SetActive(source.txtProgress.gameObject.activeSelf);
            txtProgress.text = source.txtProgress.text;
        }

        public void ItemClone(ResLoader loader, string bgSprite, string iconSprite, string rankText)
        {
            imgBG.sprite = loader.FindSprite("SideSpritesData", bgSprite);
            imgIcon.sprite = loader.FindSprite("SideSpritesData", iconSprite);
            txtProgress.gameObject.SetActive(rankText != null);
            txtProgress.text = rankText ?? "";
        }
    }
}
