/*
 * A spawner that creates a group of fish each time it fires, sized by a skill. It re-derives its
 * base interval from another skill whenever a core item levels up.
 */
using Ixberex;
using UnityEngine;
namespace SydaTia.Game {
    public class FishGroupCreater : TimeCreater
    {
        public FishGroupCreater(float time) : base(time)
        {
            Init(time);
            TSingleton<EventSystem>.S.Register(EventID.OnCoreItemLevelUp, OnCoreItemLevelUp);
        }

        public override void Create()
        {
            // Example: skill 1026 = 20 gives 50 × 1.2 = 60.
            var skillVaule = 50f * (100f + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1026).ToString())) / 100f;
            BigInteger skillrate = TSingleton<SkillMgr>.S.GetValueById(1005) + TSingleton<SkillMgr>.S.GetValueById(1017);
            // The rarity input adds skills 1005 and 1017. The size expression uses integer
            // division, so only the whole part counts: 60.7 gives 60700 / 1000 = 60.
            TMonoSingleton<FishMgr>.S.CreateFishGroup(TMonoSingleton<FishMgr>.S.RandomFishId(int.Parse(skillrate.ToString())), (int)(skillVaule * 1000)/1000);
        }

        void OnCoreItemLevelUp(int key, params object[] param)
        {
            // Example: skill 1025 = 20 gives 45 × 0.8 = 36, which is used from the next Reset.
            var skillVaule = 45f * (100f - float.Parse(TSingleton<SkillMgr>.S.GetValueById(1025).ToString())) / 100f;
            ResetCreateTime(skillVaule);
        }
    }
}
