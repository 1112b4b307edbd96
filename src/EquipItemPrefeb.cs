/*
 * Shows one equipment slot in a list and opens or equips it on click. SetData stores the owning
 * panel, which UpdateUI needs for every sprite lookup, so SetData must run before any refresh. A
 * null info shows a dark, empty, non-clickable slot; level 0 shows a greyed icon on the dark
 * background; higher levels use a background chosen by quality. In choose mode a click equips the
 * group's selected item into this slot; otherwise it opens the equipment panel.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class EquipItemPrefeb : IUListItemView
    {
        #region Internal Member
        [SerializeField] private Text m_LevelText;
        [SerializeField] private Image m_Icon;
        [SerializeField] private Text m_PieceText;

        [SerializeField] private Image m_BgImage;
        [SerializeField] private Text m_NameText;
        [SerializeField] private Button m_ClickButton;
        private EquipInfo m_Info;
        private UpgradeEquipGroup m_EquipPanel;
		private AbstractPanel m_Panel;
        private Material m_Mat;

        private void Awake()
        {
            m_ClickButton.onClick.AddListener(OnClickBg);
        }

        private void OnDestroy()
        {
            m_ClickButton.onClick.RemoveAllListeners();
        }

		public void SetData(EquipInfo info,UpgradeEquipGroup equip,AbstractPanel panel)
        {
            // Each slot gets its own material, made once, so setting the grey amount on one icon
            // does not change the others.
            if (m_Mat == null)
                m_Mat = new Material(ShaderFinder.FindShader("Custom/GreyUI"));
            m_Icon.material = m_Mat;
			m_Panel = panel;
            m_Info = info;
            m_EquipPanel = equip;
            UpdateUI(m_Info);
        }

        private void UpdateUI(EquipInfo info)
        {
            // For an empty slot the icon, name, pieces and level texts are all hidden and the
            // button is disabled.
            m_Icon.gameObject.SetActive(info != null);
            m_NameText.gameObject.SetActive(m_Icon.gameObject.activeSelf);
            m_PieceText.gameObject.SetActive(m_Icon.gameObject.activeSelf);
            m_LevelText.gameObject.SetActive(m_Icon.gameObject.activeSelf);
            m_ClickButton.interactable = info != null;
            if (info == null)
            {
				m_BgImage.sprite = m_Panel.FindSprite("ui-upgrade-itmes-dark");
                return;
            }
            // 1 greys out the icon for an item that is not yet owned (level 0); 0 shows it in
            // colour.
            int effFloat = info.level == 0 ? 1 : 0;
            m_Icon.material.SetFloat("_EffectAmount",effFloat);
            m_Icon.sprite = m_Panel.FindSprite(info.Data().equipIcon);
            m_Icon.SetNativeSize();
			// For example, an owned item with equipQua 3 uses "ui-upgrade-itmes-3".
			m_BgImage.sprite = info.level == 0 ? m_Panel.FindSprite("ui-upgrade-itmes-dark") : m_Panel.FindSprite(string.Format("ui-upgrade-itmes-{0}", info.Data().equipQua));
            m_ClickButton.gameObject.SetActive(true);
            m_NameText.text = info.Data().id.ToString();
            m_LevelText.text ="Lv."+ m_Info.level;
            // Pieces owned over the pieces needed at the current level, as given by EquipMgr.
            m_PieceText.text = string.Format("{0}/{1}", m_Info.ownPiece, TSingleton<EquipMgr>.S.GetNeedPieceByLevel(m_Info.level));
        }

        public void Show()
        {
            Anim.PlayJellyEffect(m_Icon.transform, 1.15f, 0.7f, 1);
        }

        void OnClickBg()
        {
            if(m_Info == null)
            {
                return;
            }
            if (m_EquipPanel.isChooseMode)
            {
                // The slot index is parsed from this GameObject's name, so the name must be an
                // integer string or int.Parse throws.
                TSingleton<EquipMgr>.S.Equip(TSingleton<EquipMgr>.S.GetEquipInfoById(m_EquipPanel.SelectId), int.Parse(gameObject.name));
                m_EquipPanel.ExitChooseMode();
            }
            else
            {
				TMonoSingleton<UIMgr>.S.OpenPanel (UIID.EquipPanel,m_Info,m_EquipPanel);
            }
            return;
        }
		#endregion 
    }
}
