/*
 * Totals skill values by skill id from three sources, owned crew, carrier core effects and
 * equipped items, each kept in its own map. Init fills all three maps, then subscribes so that a
 * crew, core, equipment or new-game event clears and rebuilds only the affected map, which keeps a
 * source from being counted twice. GetValueById adds the three maps together for one id. The same
 * class runs a repeating passive coin payout driven by those totals and a one-off timer that ends
 * the spin bonus.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
	public class SkillMgr : TSingleton<SkillMgr>
	{
        #region field attribute

        Dictionary<int, BigInteger> m_CrewSkillMap = new Dictionary<int, BigInteger>();
        Dictionary<int, BigInteger> m_CoreSkillMap = new Dictionary<int, BigInteger>();
        Dictionary<int, BigInteger> m_EquipSkillMap = new Dictionary<int, BigInteger>();
        /// <summary>
        /// -1 means no spin bonus timer is pending.
        /// </summary>
        int m_SpinBonusTimer = -1;
        #endregion
        #region Mgr method    
        public void Init()
        {
            ReadSkillFromCrew();
            ReadSkillFromCore();
            ReadSkillFromEquip();

            TSingleton<EventSystem>.S.Register(EventID.RefeshCrew, RefeshCrew);
            TSingleton<EventSystem>.S.Register(EventID.OnGetCrew, RefeshCrew);
            TSingleton<EventSystem>.S.Register(EventID.OnCoreItemLevelUp, RefeshCore);
            TSingleton<EventSystem>.S.Register(EventID.RefeshEquip, RefeshEquip);

            // A new game clears core data, so the core map is rebuilt on that event.
            TSingleton<EventSystem>.S.Register(EventID.NewGame, RefeshCore);

            // Posts AddCoin to the timer with 10 and repeat -1, so the coin payout recurs for the
            // session.
            TMonoSingleton<Timer>.S.Post2Really(AddCoin, 10, -1);
        }
        private void ReadSkillFromCrew()
        {
            var crewList = TSingleton<CrewMgr>.S.GetOwnCrews();
            for (int i = 0; i < crewList.Count; i++)
            {
                var skills = crewList[i].GetData().SkillList;
                for (int j = 0; j < skills.Count; j++)
                {
                    // Crew sharing a skill id add up in the map: two crew giving 5 and 7 to the
                    // same id leave 12.
                    AddValueById(m_CrewSkillMap, skills[j], crewList[i].GetSkillValue(skills[j]));
                }
            }
        }
        private void ReadSkillFromCore()
        {
            var coreData = DataClassHandler<GameData>.data.coreData;
            var ownCarrier = coreData.lstEffDatas;
            for (int i = 0; i < ownCarrier.Count; i++)
            {
                var carrier = TDCarrierSkillTable.GetData(ownCarrier[i].id);
                int skillId = int.Parse(carrier.skillId);
                var baseVal = new BigInteger(carrier.skillBaseVal);
                var valPerLvl = new BigInteger(carrier.skillAddVal);
                // The value grows linearly with effect level: base 10 and step 5 at level 3 give
                // 10 + 3 × 5 = 25.
                var value = baseVal + ownCarrier[i].effLvl * valPerLvl;
                AddValueById(m_CoreSkillMap, skillId, value);
            }
        }
        private void ReadSkillFromEquip()
        {
            var equipData = DataClassHandler<GameData>.data.equipData;
            var dict = equipData.GetCurrentMap();
            for (int i = 0; i < dict.Count; i++)
            {
                // Entries of -1 are skipped; other entries are equipment ids looked up in the
                // equip data.
                if (dict[i] != -1)
                {
                    var info = equipData.GetEquipById(dict[i]);
                    var conf = info.Data();
                    var skills = conf.SkillList;
                    for (int j = 0; j < skills.Count; j++)
                    {
                        AddValueById(m_EquipSkillMap, skills[j], info.GetSkillValue(skills[j]));
                    }
                }
            }
        }

        public BigInteger GetValueById(int id)
        {
            // An id missing from a map adds nothing, so an id present in none of them returns 0.
            BigInteger value = new BigInteger("0");
            BigInteger temp = new BigInteger("0");
            m_CrewSkillMap.TryGetValue(id, out temp);
            if (temp != null)
            {
                value += temp;
            }
            m_CoreSkillMap.TryGetValue(id, out temp);
            if (temp != null)
            {
                value += temp;
            }
            m_EquipSkillMap.TryGetValue(id, out temp);
            if (temp != null)
            {
                value += temp;
            }
            return value;
        }

        /// <summary>
        /// Adds the value to the id's entry and creates the entry the first time the id appears;
        /// duplicate ids accumulate rather than overwrite.
        /// </summary>
        public void AddValueById(Dictionary<int,BigInteger> map, int id, BigInteger value)
        {
            BigInteger temp = 0;
            if (!map.ContainsKey(id))
            {
                map.Add(id, value);
            }
            else
            {
                temp = map[id] + value;
                map[id] = temp;
            }
        }

        private void RefeshCrew(int key, params object[] param)
        {
            // Clearing first matters because the read adds to existing entries; rereading without
            // it would double every value.
            m_CrewSkillMap.Clear();
            ReadSkillFromCrew();
        }
        private void RefeshCore(int key, params object[] param)
        {
            m_CoreSkillMap.Clear();
            ReadSkillFromCore();
        }
        private void RefeshEquip(int key, params object[] param)
        {
            m_EquipSkillMap.Clear();
            ReadSkillFromEquip();
        }

        #endregion

        #region public method  
        private void AddCoin(int dt)
        {
            var coin = TSingleton<SkillMgr>.S.GetValueById(1032);
            // Skill 1035 acts as a percent bonus: a total of 20 gives (100 + 20) / 100 = 1.2.
            var extra = (100 + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1035).ToString())) / 100;
            // Converted to the nearest integer percent so the BigInteger math stays whole-number.
            int temp = Mathf.RoundToInt(extra * 100);
            // With skill 1032 at 50 and temp 120, this gives 50 × 120 / 1000 = 6 coins per payout;
            // AddCoins then raises the balance and fires OnCoinsAdd.
            var coinToAdd = coin * temp / 1000;
            PlayerInfoMgr.AddCoins(coinToAdd);
        }

        public void StartSpinBonusTimer()
        {
            // The stored end time and CurrentTimeMillis are both milliseconds; the timer is armed
            // only while the end still lies ahead and the rate is above 1.
            var endTime = long.Parse(DataClassHandler<GameData>.data.spinBonusEndTimeString);
            if (GameExtensions.CurrentTimeMillis() < endTime && DataClassHandler<GameData>.data.spinBonusRate > 1)
            {
                // Remaining time is truncated to whole seconds, so 90,500 ms left gives 90.
                var timeSec = (endTime - GameExtensions.CurrentTimeMillis()) / 1000;
                // A pending timer is cancelled before a new one replaces its id.
                if(m_SpinBonusTimer > 0)
                {
                    TMonoSingleton<Timer>.S.Cancel(m_SpinBonusTimer);
                }
                m_SpinBonusTimer = TMonoSingleton<Timer>.S.Post2Scale(OnSpinBonusTimerOver, timeSec);
            }
        }

        private void OnSpinBonusTimerOver(int count)
        {
            // Resets the id to -1 and the rate to 1, then tells listeners the wheel bonus is over.
            TMonoSingleton<Timer>.S.Cancel(m_SpinBonusTimer);
            m_SpinBonusTimer = -1;
            DataClassHandler<GameData>.data.SetSpinBonusRate(1);
            TSingleton<EventSystem>.S.Send(EventID.OnWheelBonusOver);
        }
        #endregion
    }
}
