/*
 * Buys the next carrier level with coins. The upgrade click reads the carrier row for the core
 * level plus two, applies the skill cost discount, and raises the core level only when the coin
 * charge succeeds.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class BoatUpgradeHandler : UpgradeHandler
    {
        public override void OnIconClick(int index)
        {
            base.OnIconClick(index);
        }

        public override void OnUpgradeClick(int index)
        {
            base.OnUpgradeClick(index);
            // When the table has no row for coreLvl + 2, nothing is charged.
            TDCarrier conf = TDCarrierTable.GetData(DataClassHandler<GameData>.data.coreData.coreLvl + 2);
            if (conf != null)
            {
                BigInteger price = new BigInteger(conf.unlock);
                // The same cost discount the row shows.
                float discount = (100 - float.Parse(TSingleton<SkillMgr>.S.GetValueById((int)SkillCoreData.DicountCost).ToString())) / 100;
                // Multiplying before dividing keeps BigInteger precision: a discount skill of 20
                // gives 0.8, so 1000 becomes 1000 * 80 / 100 = 800.
                price = price * ((int)(discount * 100)) / 100;
                if (PlayerInfoMgr.AddCoins(-1 * price))
                {
                    Ixberex.TMonoSingleton<Ixberex.DataAnalysisMgr>.S.CustomEvent("UpgradeCarrier", DataClassHandler<GameData>.data.coreData.coreLvl.ToString());
                    DataClassHandler<GameData>.data.coreData.AddCoreLvl();
                }
            }
        }
    }
}
