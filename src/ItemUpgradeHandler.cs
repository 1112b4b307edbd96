/*
 * Upgrades an equipment row with gems, where row index k maps to equipment id k + 1. The upgrade
 * click charges the formula price for level + 1, as the row shows, then logs and levels up the
 * equipment only when the charge succeeds.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class ItemUpgradeHandler : UpgradeHandler 
	{
        private EquipInfo m_DataConf;
        public override void OnIconClick(int index)
        {
            base.OnIconClick(index);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.EquipPanel, TSingleton<EquipMgr>.S.GetEquipInfoById(index + 1));
        }

        public override void OnUpgradeClick(int index)
        {
            base.OnUpgradeClick(index);
            m_DataConf = TSingleton<EquipMgr>.S.GetEquipInfoById(index + 1);
            BigInteger price = FormulaCaculator.CalcFormulaVal(m_DataConf.Data().formulald, m_DataConf.level + 1, m_DataConf.Data().PriceFloats);
			if(PlayerInfoMgr.AddGems(-price))
			{
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UpgradeEquip", m_DataConf.id.ToString());
    			TSingleton<EquipMgr>.S.EquipLevelUp(m_DataConf);
			}    
        }
    }
}
