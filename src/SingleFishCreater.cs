/*
 * A spawner that creates one fish at a random location slot each time it fires. The fish ID is
 * chosen using a rate built from skills 1005 and 1017.
 */
using Ixberex;
using UnityEngine;
namespace SydaTia.Game {

    public class SingleFishCreater : TimeCreater
    {
        private int MAX_COUNT;
        public SingleFishCreater(float time) : base(time)
        {
            // Integer arithmetic: skill 1024 = 25 gives 10 × 125 / 100 = 12, truncated from 12.5.
            MAX_COUNT = 10 * (100 + int.Parse(TSingleton<SkillMgr>.S.GetValueById(1024).ToString())) / 100;
            Init(time);
            TSingleton<EventSystem>.S.Register(EventID.OnCoreItemLevelUp, OnCoreItemLevelUp);
        }

        public override void Create()
        {
            BigInteger skillrate = TSingleton<SkillMgr>.S.GetValueById(1005) + TSingleton<SkillMgr>.S.GetValueById(1017);
            // The location slot comes from RandomHelper.Range(0, 4).
            TMonoSingleton<FishMgr>.S.CreateFishByLocation(TMonoSingleton<FishMgr>.S.RandomFishId(int.Parse(skillrate.ToString())), RandomHelper.Range(0, 4));

        }

        void OnCoreItemLevelUp(int key, params object[] param)
        {
            // Recomputed so that it follows skill 1024 after a core item levels up.
            MAX_COUNT = 10 * (100 + int.Parse(TSingleton<SkillMgr>.S.GetValueById(1024).ToString())) / 100;
        }
    }

}
