/*
 * Shows one piece of equipment and acts on it. OnPanelOpen takes the EquipInfo and an optional
 * UpgradeEquipGroup, and UpdateUI then reads the info, EquipMgr's piece steps and the player's
 * gems. An upgrade takes gems through PlayerInfoMgr and levels the piece up through EquipMgr.
 * Equipping normally goes to EquipMgr, but with every slot taken it goes to the group's choose
 * mode. The mask panel opens with this panel and closes only after the hide animation ends.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// One equipment piece: its level, pieces and upgrade price in gems, upgrade, and equip or
    /// unequip. With every slot taken, equipping goes through the slot group's choose mode.
    /// </summary>
    public class EquipPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Text m_NameText;
        [SerializeField]
        private Text m_LevelText;
        [SerializeField]
        private Text m_PieceText;
        [SerializeField]
        private Text m_PriceText;
        [SerializeField]
        private Button m_BtnUpgrade;
        [SerializeField]
        private Button m_BtnEquip;
        [SerializeField]
        private Text m_EquipText;
        [SerializeField]
        private Button m_BtnClose;

        private EquipInfo m_Info;
        private UpgradeEquipGroup m_Group;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnUpgrade.onClick.AddListener(OnClickUpgrade);
            m_BtnEquip.onClick.AddListener(OnClickEquip);
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // args[0] must be the EquipInfo, because UpdateUI reads it at once.
            m_Info = args[0] as EquipInfo;
            // Without a second argument, equipping with every slot taken does nothing.
            m_Group = args.Length > 1 ? args[1] as UpgradeEquipGroup : null;
            UpdateUI();
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel(EngineUI.MaskPanel);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // The mask closes only here, after the hide animation, and the panel then closes
            // itself.
            CloseDependPanel(EngineUI.MaskPanel);
            CloseSelfPanel();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            // These remove the listeners that OnUIInit added.
            m_BtnUpgrade.onClick.RemoveAllListeners();
            m_BtnEquip.onClick.RemoveAllListeners();
            m_BtnClose.onClick.RemoveAllListeners();
        }

        private BigInteger GetPrice()
        {
            // The price is for the next level, level + 1, run through the row's formula. For
            // example, formula 1 with params [100, 20] at level 3 gives 100 + 20 × 4 = 180.
            return FormulaCaculator.CalcFormulaVal(m_Info.Data().formulald, m_Info.level + 1, m_Info.Data().PriceFloats);
        }

        private bool HasPieces()
        {
            // Pieces count only below the level cap, where the piece steps end.
            return m_Info.level < m_Info.Data().lvlLimit && m_Info.ownPiece >= TSingleton<EquipMgr>.S.GetNeedPieceByLevel(m_Info.level);
        }

        private void UpdateUI()
        {
            TDEquipment data = m_Info.Data();
            m_Icon.sprite = FindSprite(data.equipIcon, true);
            m_NameText.text = TDLanguageTable.Get(data.equipName);
            m_LevelText.text = string.Format("Lv.{0}", m_Info.level);
            m_PieceText.text = string.Format("{0}/{1}", m_Info.ownPiece, TSingleton<EquipMgr>.S.GetNeedPieceByLevel(m_Info.level));
            BigInteger price = GetPrice();
            m_PriceText.text = price.ToString();
            // This is display only: OnClickUpgrade checks the pieces again, and the payment itself
            // checks the gems.
            m_BtnUpgrade.interactable = HasPieces() && DataClassHandler<GameData>.data.GetGems() >= price;
            // A piece is usable from level 1.
            m_BtnEquip.interactable = m_Info.level > 0;
            m_EquipText.text = m_Info.isEquiped ? "Unequip" : "Equip";
        }

        private void OnClickUpgrade()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            if (!HasPieces())
            {
                return;
            }
            // Gems are paid by adding the negated price, and the level rises only when AddGems
            // reports success. The UI refreshes either way.
            if (PlayerInfoMgr.AddGems(-GetPrice()))
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UpgradeEquip", m_Info.id.ToString());
                TSingleton<EquipMgr>.S.EquipLevelUp(m_Info);
            }
            UpdateUI();
        }

        private void OnClickEquip()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            // Unequipping always goes straight to SwitchEquip. Only equipping is checked against
            // the slot count.
            if (!m_Info.isEquiped && TSingleton<EquipMgr>.S.GetCurrentEquipNum() >= TSingleton<EquipMgr>.S.GetEquipedList().Count)
            {
                // Every slot is taken: the player picks the slot to swap in the slot group.
                if (m_Group != null)
                {
                    m_Group.EnterChooseMode(m_Info.id);
                    // The panel hides so the player can pick a slot in the group.
                    HideSelfWithAnim();
                }
                return;
            }
            // The same call serves equip and unequip. UpdateUI then relabels the button from
            // isEquiped.
            TSingleton<EquipMgr>.S.SwitchEquip(m_Info);
            UpdateUI();
        }
    }
}
