/*
 * A single equipment slot that switches between an empty look and a filled look showing a colored
 * background, the level and the icon. SetData stores the loader and the item and then redraws the
 * slot. Tapping the icon opens the equipment panel for the stored item, and does nothing when the
 * slot is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class GamingEquipPrefeb : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_NoneRoot;

        [SerializeField]
        private GameObject m_HasRoot;

        [SerializeField]
        private Image m_ImgColorBg;

        [SerializeField]
        private Image m_ImgIcon;

        [SerializeField]
        private Text m_LevelText;

        [SerializeField]
        private Button m_IconBtn;

        private EquipInfo m_Info;

        private ResLoader m_Loader;

        void Start()
        {
            m_IconBtn.onClick.AddListener(this.OnClickHead);
        }


        public void SetData(ResLoader loader, EquipInfo info)
        {
            m_Loader = loader;
            m_Info = info;
            UpdateUI(m_Info);
        }

        private void UpdateUI(EquipInfo info)
        {
            if(info == null)
            {
                m_NoneRoot.SetActive(true);
                // m_HasRoot is always set to the opposite of m_NoneRoot, so exactly one of the two
                // is visible.
                m_HasRoot.SetActive(!m_NoneRoot.activeSelf);
                return;
            }

            m_NoneRoot.SetActive(false);
            
            m_ImgColorBg.color = info.Data().EquipColor;
            m_HasRoot.SetActive(!m_NoneRoot.activeSelf);
            // A level of 12, for example, shows "Lv.12".
            m_LevelText.text = string.Format("Lv.{0}", info.level.ToString());
            // The icon comes from the EquipmentSpritesData atlas through the loader passed to
            // SetData.
            m_ImgIcon.sprite = m_Loader.FindSprite("EquipmentSpritesData", info.Data().equipIcon);
        }

        private void OnClickHead()
        {
            if(m_Info == null)
            {
                return;
            }
            UIMgr.S.OpenPanel(UIID.EquipPanel, m_Info);
        }
    }
}
