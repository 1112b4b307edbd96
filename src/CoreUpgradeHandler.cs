/*
 * Handles the carrier skill rows. The icon opens the crew panel in mode 2 with the skill's effect
 * data, and the upgrade click charges discounted coins for the next skill level. When coins fall
 * short it offers a rewarded ad, directly or through a confirm panel, and a rewarded view raises
 * the same skill level without charge.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class CoreUpgradeHandler : UpgradeHandler
    {
        /// <summary>
        /// Last clicked skill row; ShowUpgradeAd reads it, so the ad rewards that row.
        /// </summary>
        private TDCarrierSkill m_DataConf;
        public override void OnIconClick(int index)
        {
            base.OnIconClick(index);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.CrewPanel, 2, DataClassHandler<GameData>.data.coreData.GetCoreEffData(index));
        }

        public override void OnUpgradeClick(int index)
        {
            base.OnUpgradeClick(index);
            // The row index is used as the table id directly.
            m_DataConf = TDCarrierSkillTable.GetData(index);
            if(m_DataConf != null)
            {
                CoreEffectData data = DataClassHandler<GameData>.data.coreData.GetCoreEffData(m_DataConf.id);
                // An unowned skill is priced at level 0, less the cost discount the row shows.
                BigInteger price = FormulaCaculator.CalcFormulaVal(m_DataConf.formulald, data == null ? 0 : data.effLvl, m_DataConf.PriceFloats);
                float discount = (100 - float.Parse(TSingleton<SkillMgr>.S.GetValueById((int)SkillCoreData.DicountCost).ToString())) / 100;
                price = price * ((int)(discount * 100)) / 100;
                if(PlayerInfoMgr.AddCoins(-1 * price))
                {
                    AddLevel(m_DataConf.id.ToString());
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.SkillInfoPanel, null, 2, m_DataConf);
                }
                else
                {
                    // A positive saved flag skips the confirm panel and shows the ad at once.
                    if(PlayerPrefs.GetInt("UpgradeNoAdPopUp3365123") > 0)
                    {
                        ShowUpgradeAd();
                    }
                    else
                    {
                        TMonoSingleton<UIMgr>.S.OpenPanel(UIID.AdConfirmPanel);
                        AbstractPanel panel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.AdConfirmPanel);
                        if (panel != null)
                        {
                            (panel as AdConfirmPanel).adCallback = ShowUpgradeAd;
                        }
                    }
                }
            }
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // Only an ad that was both shown and rewarded counts; the reward id is the skill id
            // set in ShowUpgradeAd.
            if (isShowSuccess && isRewardSuccess)
            {                
                AddLevel(rewardID);
            }
        }

        private void AddLevel(string id)
        {
            // The level-up effect event comes before the level change and the item event after it;
            // the id string is parsed back to the skill id.
            TSingleton<EventSystem>.S.Send(EventID.ShowLevelUpEft);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UpgradeCarrierSkill", id);
            DataClassHandler<GameData>.data.coreData.AddCoreEffLvl(int.Parse(id));
            TSingleton<EventSystem>.S.Send(EventID.OnCoreItemLevelUp);
        }

        private void ShowUpgradeAd()
        {
            if (m_DataConf != null)
            {
                AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent)
                .SetRewardID(m_DataConf.id.ToString()).SetForceShow(true).SetPlacementID("ShopReward").Show("UpgradePanel");
            }
        }
    }
}
