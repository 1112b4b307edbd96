/*
 * Saved fishing progress: caught-fish records with an id map built on first use, the ids of new
 * species not yet claimed, and two experience pools. CatchFish raises the catch count of a known
 * species, or registers a new species, queues it as unclaimed and sends OnCatchNewFish. It then
 * adds the table's fishExp, boosted by skill 1023 as a percentage, to totalFishExp.
 * SendExpToPermanent moves the whole-number part of that pool into enableFishExp and reports the
 * gain.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class FishData : DataDirtyHandler
    {
        /// <summary>
        /// Pending experience from catches, kept fractional until SendExpToPermanent moves it.
        /// </summary>
        public double totalFishExp;
        /// <summary>
        /// Experience already moved out of totalFishExp, as whole numbers.
        /// </summary>
        public int enableFishExp;

        public List<FishInfo> lstFishes;
        public List<int> lstUnClaimFishes;

        private Dictionary<int, FishInfo> m_FishMap;


        public FishData()
        {
        }

        public Dictionary<int, FishInfo> GetFishMap()
        {
            if (m_FishMap == null)
            {
                m_FishMap = new Dictionary<int, FishInfo>();

                if (lstFishes == null)
                {
                    lstFishes = new List<FishInfo>();
                }
                else
                {
                    // Dictionary.Add throws on a repeated key, so loaded fish ids must be unique.
                    for (int i = 0; i < lstFishes.Count; i++)
                    {
                        m_FishMap.Add(lstFishes[i].id, lstFishes[i]);
                    }
                }
            }

            return m_FishMap;
        }

        public List<int> GetUnClaimFishIds()
        {
            if (lstUnClaimFishes == null)
            {
                lstUnClaimFishes = new List<int>();
            }

            return lstUnClaimFishes;
        }



        public bool IsFishUnlockById(int id)
        {
            FishInfo fish = null;
            GetFishMap().TryGetValue(id, out fish);
            if (fish != null)
            {
                return true;
            }
            return false;
        }

        public void CatchFish(int id)
        {
            FishInfo fish = null;
            GetFishMap().TryGetValue(id, out fish);
            if (fish != null)
            {
                fish.AddCatch();
            }
            else
            {
                fish = new FishInfo();
                fish.id = id;
                fish.AddCatch();

                // lstFishes and m_FishMap were both set by the GetFishMap call above.
                lstFishes.Add(fish);
                m_FishMap.Add(fish.id, fish);
                GetUnClaimFishIds().Add(id);

                TSingleton<EventSystem>.S.Send(EventID.OnCatchNewFish, fish.id);
            }

            // Skill 1023 is a percentage bonus read by turning its value into text and parsing it;
            // a value of 20 gives a rate of 1.2.
            float rate = (100f + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1023).ToString()))/100f;
            // With fishExp 10 and a rate of 1.2, the catch adds 12 to totalFishExp. The boost is
            // applied on every catch, not only on new species.
            float exp = TDFishTable.GetData(fish.id).fishExp * rate;
            totalFishExp += exp;
            fish.SetDataDirty();
            SetDataDirty();
        }

        public void ClaimFishId(int id)
        {
            // List.Remove drops only the first matching id and does nothing if the id is absent.
            GetUnClaimFishIds().Remove(id);
            SetDataDirty();
        }

        public int CalcTotalStar()
        {
            int result = 0;
            if (lstFishes == null)
            {
                lstFishes = new List<FishInfo>();
            }


            for(int i = 0; i < lstFishes.Count; i++)
            {
                // Stars are counted once per species record, not per catch.
                result += TDFishTable.GetData(lstFishes[i].id).fishStar;
            }

            return result;
        }

        public void SendExpToPermanent()
        {
            int tempVal = enableFishExp;
            // A pool of 12.7 adds 12 to enableFishExp; the 0.7 is dropped because the pool is
            // reset to 0.
            enableFishExp += (int)totalFishExp;
            totalFishExp = 0;
            // The event carries only the amount added by this call, 12 in that example.
            TSingleton<EventSystem>.S.Send(EventID.OnGainExp, enableFishExp - tempVal);
            SetDataDirty();
        }
    }
}
