/*
 * Shows a popup for one of two kinds of upgradable item, chosen by the first open argument: type 1
 * with a CrewInfo shows a crew member priced in gems, and any other type with a CoreEffectData
 * shows a core effect priced in coins. OnPanelOpen stores the mode in m_type, and the upgrade and
 * OK handlers branch on it again later. Each refresh clears and rebuilds the skill text rows,
 * recomputes m_Price from the formula table, enables the upgrade button by affordability and hides
 * it at the level limit. Closing hides the sub-elements, then animates out; the mask closes when
 * hiding begins and the panel closes itself when hiding ends.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class CrewPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_CloseMaskBtn;
        [SerializeField] private Image m_ImgIcon;
        [SerializeField] private Text m_DesText;
        [SerializeField] private Text m_Des2Text;
        [SerializeField] private Text m_LevelText;
        [SerializeField] private Text m_PriceText;
        /// <summary>
        /// Template cloned once per skill row under m_SkillTextRoot; that root is emptied on every
        /// refresh, so it must hold only these rows.
        /// </summary>
        [SerializeField] private Text m_SkillTextPrefeb;
        [SerializeField] private Transform m_SkillTextRoot;
        [SerializeField] private Button m_UpgradeBtn;
        [SerializeField] private Button m_OkBtn;
        [SerializeField] private Text m_OKText;
        [SerializeField] private Button m_BtnSwitch;
        [SerializeField] private Image m_ImgGem;

        private CrewInfo m_Info;
        /// <summary>
        /// Cost of the next upgrade as computed at the last refresh; OnClickUpgrade deducts this
        /// cached value, so every level change must be followed by a refresh.
        /// </summary>
        private BigInteger m_Price;
        /// <summary>
        /// 1 selects crew mode and any other value selects core mode; it is only set when open
        /// arguments are present, so an open without them keeps the previous mode and data.
        /// </summary>
        private int m_type;
        private CoreEffectData m_CoreInfo;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_UpgradeBtn.onClick.AddListener(OnClickUpgrade);
            m_OkBtn.onClick.AddListener(OnClickOK);
            m_CloseMaskBtn.onClick.AddListener(OnClickClose);

            // Started once at init, not on every open.
            Anim.PlayMoveUpDown(transform, 15, 2.2f);

            // The switch button is optional in the prefab, so it is null-checked here and again in
            // BeforDestroy.
            if (m_BtnSwitch != null)
            {
                m_BtnSwitch.onClick.AddListener(OnClickSwtich);
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                // args[0] must be a boxed int or the cast throws; args[1] must be a CrewInfo for
                // type 1 and a CoreEffectData otherwise.
                m_type = (int)args[0];
                m_Des2Text.gameObject.SetActive(m_type == 1);
                m_ImgGem.gameObject.SetActive(m_type == 1);

                if (m_type == 1)
                {
                    m_Info = (CrewInfo)args[1];
                    // In crew mode the gem image is shown next to the price, so the text moves to
                    // x 30 and aligns right; core mode uses x 55, centred, and a "$" prefix
                    // instead.
                    m_PriceText.transform.SetLocalX(30);
                    this.m_PriceText.alignment = TextAnchor.MiddleRight;
                    // Crew mode opens the mask here; core mode opens it in UpdateCoreUI. Both are
                    // closed by OnPanelHideBegin.
                    this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
                    UpdateUI(m_Info);

                    m_OKText.text = "PROMOTION";
                }
                else
                {
                    m_OKText.text = "OK";
                    m_PriceText.transform.SetLocalX(55);
                    this.m_PriceText.alignment = TextAnchor.MiddleCenter;
                    m_CoreInfo = (CoreEffectData)args[1];
                    UpdateCoreUI();
                }
            }
        }

        protected override void BeforDestroy()
        {
            m_UpgradeBtn.onClick.RemoveAllListeners();
            m_OkBtn.onClick.RemoveAllListeners();
            m_CloseMaskBtn.onClick.RemoveAllListeners();

            if(m_BtnSwitch != null)
            {
                m_BtnSwitch.onClick.RemoveAllListeners();
            }
        }

        protected override void OnPanelHideBegin()
        {
            base.OnPanelHideBegin();
            this.CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Closing after the hide animation means HideSelfWithAnim always ends with the panel
            // removed, not just hidden.
            this.CloseSelfPanel();
        }

        /// <summary>
        /// Adds one row per entry in SkillList and formats the localized effect text with the base
        /// value at the same index in SkillBaseList and the crew's current skill value, so
        /// SkillBaseList needs at least as many entries as SkillList.
        /// </summary>
        private void CreateSkillText(CrewInfo info)
        {
            var list = info.GetData().SkillList;
            for (int i = 0; i < list.Count; i++)
            {
                var text = Instantiate(m_SkillTextPrefeb.gameObject, m_SkillTextRoot, false).GetComponent<Text>();
                var val = info == null ? 0 : info.GetSkillValue(list[i]);
                text.text = string.Format(TDLanguageTable.Get(TDEffectTable.GetData(list[i]).text), m_Info.GetData().SkillBaseList[i], val);
            }
        }

        private void UpdateUI(CrewInfo info)
        {
            m_ImgIcon.sprite = FindSprite(info.GetData().crewIcon_big, true);
            m_LevelText.text = string.Format("Lv.{0}",info.level);
            m_DesText.text =TDLanguageTable.Get(info.GetData().name.ToString());
            m_Des2Text.text =TDLanguageTable.Get(info.GetData().des1.ToString());
            ClearSkillTexts();
            CreateSkillText(info);
            // The price comes from the crew's formula id, its current level and its price
            // parameters, so it is always the cost of going from the shown level to the next.
            m_Price = FormulaCaculator.CalcFormulaVal(info.GetData().formulald, info == null ? 0 : info.level, info.GetData().PriceFloats);
            m_PriceText.text = m_Price.ToString();
            // The button stays visible but greyed out when gems fall short of the price; it is
            // hidden only once the level limit is reached.
            m_UpgradeBtn.interactable = (Ixberex.DataClassHandler<GameData>.data.GetGems() >= m_Price);

            // For example, with lvlLimit 10 the button shows at level 9 and disappears after the
            // upgrade to level 10.
            m_UpgradeBtn.gameObject.SetActive(info.level < info.GetData().lvlLimit);
        }
        private void UpdateCoreUI()
        {
            if (m_CoreInfo == null)
            {
                return;
            }
            var coreInfo = TDCarrierSkillTable.GetData(m_CoreInfo.id);
            this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            m_DesText.text = TDLanguageTable.Get(coreInfo.skillName);
            m_ImgIcon.sprite = FindSprite(coreInfo.carrierSkillIcon, true);
            m_LevelText.text = string.Format("Lv.{0}", m_CoreInfo.effLvl);
            ClearSkillTexts();
            var text = Instantiate(m_SkillTextPrefeb.gameObject, m_SkillTextRoot, false).GetComponent<Text>();
            // Effect value is base plus level times step, all parsed from table strings; with base
            // 10, step 5 and effLvl 3 it is 10 + 3 × 5 = 25, and a non-integer string makes
            // int.Parse throw.
            var val = int.Parse(coreInfo.skillBaseVal) + m_CoreInfo.effLvl * int.Parse(coreInfo.skillAddVal);
            // The text receives the per-level step as {0} and the current total as {1}.
            text.text = string.Format(TDLanguageTable.Get(TDEffectTable.GetData(int.Parse(coreInfo.skillId)).text), coreInfo.skillAddVal, val);

            m_Price = FormulaCaculator.CalcFormulaVal(coreInfo.formulald, coreInfo == null ? 0 : m_CoreInfo.effLvl, coreInfo.PriceFloats);
            m_PriceText.text = string.Format("${0}", BigIntToShortHelper.BigToShortString(m_Price, BigIntToShortHelper.ShortType.ShortLine));
            // Core upgrades are paid in coins, compared with the same cached m_Price that
            // OnClickUpgrade deducts.
            m_UpgradeBtn.interactable = (Ixberex.DataClassHandler<GameData>.data.GetCoins() >= m_Price);

            m_UpgradeBtn.gameObject.SetActive(m_CoreInfo.effLvl < coreInfo.lvlLimit);
        }

        private void ClearSkillTexts()
        {
            // Destroy is deferred until the end of the frame, so the old rows still exist briefly
            // beside the new ones built right after this call.
            m_SkillTextRoot.GetChildTrsList().ForEach(p => DestroyObject(p.gameObject));
        }

        void OnClickUpgrade()
        {
            if (m_type == 1)
            {
                // Currency is taken by adding the negated price, and the level changes only when
                // that call reports success.
                if (PlayerInfoMgr.AddGems(-m_Price))
                {
                    // Upgrade first, then refresh, so the price and button state shown are those
                    // of the next level.
                    m_Info.Upgrade();
                    UpdateUI(m_Info);
                    TSingleton<EventSystem>.S.Send(EventID.RefeshCrew);
                }
            }
            else
            {
                if (PlayerInfoMgr.AddCoins(-m_Price))
                {
                    m_CoreInfo.AddLvl();
                    UpdateCoreUI();
                    TSingleton<EventSystem>.S.Send(EventID.OnCoreItemLevelUp);
                }
            }
        }

        void OnClickOK()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            // Sub-elements are hidden before the panel animates out.
            Show(false);
            HideSelfWithAnim();
            // The analytics event and the skin change apply only in crew mode, while
            // OnForceUpgradeBottom is sent in both modes.
            if (m_Info != null && m_type == 1)
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("CrewOnStage", m_Info.id.ToString());
            }
            if (m_type == 1)
            {                
                TMonoSingleton<BoatMgr>.S.GetBoat().GetStaff().SetSkin(m_Info.id);

                TMonoSingleton<AudioMgr>.S.PlaySound("Effect_ChangeCat");
            }
            TSingleton<EventSystem>.S.Send(EventID.OnForceUpgradeBottom);
        }
			
		void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            Show(false);
            HideSelfWithAnim();
        }

        void OnClickSwtich()
        {
            this.OnClickClose();
            // Applies the same skin change as OK, but without the analytics event, the sound or
            // the OnForceUpgradeBottom event.
            TMonoSingleton<BoatMgr>.S.GetBoat().GetStaff().SetSkin(m_Info.id);
        }

        public void Show(bool isShow)
        {
            if(isShow)
            {
                // Toggles every element registered under the "CrewPanel_Sub" group name.
                this.ShowSubElements("CrewPanel_Sub");
            }
            else
            {
                this.HideSubElements("CrewPanel_Sub");
            }
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            // The back key animates the panel out and stops the key from reaching other handlers;
            // unlike the close button, it plays no sound and does not hide the sub-elements.
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
