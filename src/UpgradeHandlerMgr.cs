/*
 * Keeps upgrade handlers in an id-keyed dictionary built from the upgrade item table, and picks
 * the first carrier skill the player can currently buy. InitAllHandler must run before any lookup,
 * since it is what creates the dictionary. GetCanUpgradeHandler prices each candidate from its
 * current effect level.
 */
using Ixberex;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Builds one handler per upgrade item table row, keyed by id.
    /// </summary>
    public class UpgradeHandlerMgr : TSingleton<UpgradeHandlerMgr>
    {
        #region field define

        private Dictionary<int, UpgradeHandler> m_UpgradeHandlers;
        #endregion

        #region public method
        public UpgradeHandler GetUpgradeHandler(int key)
        {
            UpgradeHandler handler = null;
            // An unknown key leaves handler null, and null is returned.
            m_UpgradeHandlers.TryGetValue(key, out handler);
            return handler;
        }

        public List<UpgradeHandler> GetHandlersFromLimit(int btnId,int limitVal = -1)
        {
            return null;
        }

        public void InitAllHandler()
        {
            // Each call starts a new dictionary, replacing handlers from an earlier call.
            m_UpgradeHandlers = new Dictionary<int, UpgradeHandler>();
            var dataList = TDUpgradeItemTable.dataList;
            for (int i = 0; i < dataList.Count; i++)
            {
                var data = dataList[i];
                var handler = GameExtensions.CreateHandler<UpgradeHandler>(data.handler);
                // Rows whose handler can't be created are skipped; a repeated id would make
                // Dictionary.Add throw.
                if (handler == null) continue;
                m_UpgradeHandlers.Add(data.id, handler);
                handler.SetConf(data);
            }
        }

        public TDCarrierSkill GetCanUpgradeHandler()
        {
            var handlerList = TSingleton<UpgradeHandlerMgr>.S.GetHandlersFromLimit(1, (int)DataClassHandler<GameData>.data.coreData.coreLvl);
            if (handlerList != null)
            {
                foreach (var item in handlerList)
                {
                    // The handler's keyName is parsed as the carrier skill id.
                    var cfg = TDCarrierSkillTable.GetData(int.Parse(item.itemConf.keyName));
                    if (cfg != null)
                    {
                        var data = DataClassHandler<GameData>.data.coreData.GetCoreEffData(cfg.id);
                        // A skill not yet owned is priced and checked at level 0.
                        var prices = FormulaCaculator.CalcFormulaVal(cfg.formulald, data == null ? 0 : data.effLvl, cfg.PriceFloats);
                        // Returns the first affordable skill still below its level cap; null when
                        // none qualifies.
                        if (DataClassHandler<GameData>.data.GetCoins() >= prices && (data == null ? 0 : data.effLvl) < cfg.lvlLimit)
                        {
                            return cfg;
                        }
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
