/*
 * A timed spawner that, each time it fires, rolls a skill-weighted chance to make the boat's staff
 * catch a fish. It then replaces its own base interval with a value derived from another skill.
 */
using UnityEngine;
using Ixberex;
namespace SydaTia.Game
{

    public class AutoFishCreater : TimeCreater
    {
        public AutoFishCreater(float time) : base(time)
        {
            Init(time);
        }

        public override void Create()
        {
            var random = RandomHelper.Range(0, 100);
            // Example: skill 1004 = 50 gives check = 20 × 1.5 = 30, so rolls below 30 catch a
            // fish.
            float check = 20f*((100f + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1004).ToString())) / 100f);

            if (check > random)
            {
                TMonoSingleton<BoatMgr>.S.GetBoat().GetStaff().GetFish();
            }

            var skillVaule = 1f*(100f - float.Parse(TSingleton<SkillMgr>.S.GetValueById(1003).ToString())) / 100f;
            // Example: skill 1003 = 40 gives 0.6, and 95 gives 0.05, which is raised to 0.1. The
            // value itself becomes the base interval. It takes effect from the following Reset,
            // because Tick resets before calling Create.
            skillVaule = Mathf.Clamp(skillVaule, 0.1f, 1f);

            ResetCreateTime(skillVaule);
        }
    }

}
