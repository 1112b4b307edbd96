/*
 * Handles the crew rows, where row index k stands for crew id k + 1. The icon opens the crew panel
 * in mode 1 for an owned crew. The upgrade click pays in gems, either to obtain an unowned crew or
 * to raise an owned one by one level.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class CrewUpgradeHandler : UpgradeHandler
    {
        public override void OnIconClick(int index)
        {
            base.OnIconClick(index);
            CrewInfo info = TSingleton<CrewMgr>.S.GetCrewInfoById(index + 1);
            if (info != null)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.CrewPanel, 1, info);
            }
        }

        public override void OnUpgradeClick(int index)
        {
            base.OnUpgradeClick(index);
            TDCrew conf = TDCrewTable.GetData(index + 1);
            CrewInfo info = conf == null ? null : TSingleton<CrewMgr>.S.GetCrewInfoById(conf.id);
            if (conf != null)
            {
                // The formula price is replaced by the unlock price when the crew is not yet
                // owned.
                BigInteger price = FormulaCaculator.CalcFormulaVal(conf.formulald, info == null ? 0 : info.level, conf.PriceFloats);
                if (info == null)
                {
                    price = conf.unlock;
                }
                if (PlayerInfoMgr.AddGems(-1 * price))            
                {
                    if (info == null)
                    {
                        TMonoSingleton<AudioMgr>.S.PlaySound("Effect_UnlockCat");
                        // Obtaining a crew plays the unlock sound instead of opening the skill
                        // info panel.
                        TSingleton<CrewMgr>.S.GetCrewById(conf.id);
                    }
                    else
                    {
                        info.Upgrade(1);
                        TSingleton<EventSystem>.S.Send(EventID.RefeshCrew);
                        // A crew at level 1 after upgrading is reported as a new crew, and any
                        // higher level as an upgrade.
                        if (info.level == 1)
                        {
                            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("GetNewCrew", info.id.ToString());
                        }
                        else
                        {
                            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UpgradeCrew", info.id.ToString());
                        }
                        TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.SkillInfoPanel, null, 1, info);
                    }
                }
            }
        }
    }
}
