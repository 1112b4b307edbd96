/*
 * A spawner that, each time it fires, logs a "BossFish" analytics event tagged with the current
 * level and then has FishMgr create a boss fish.
 */
using Ixberex;
namespace SydaTia.Game {
    public class BossFishCreater : TimeCreater
    {
        public BossFishCreater(float time) : base(time)
        {
            Init(time);
        }

        public override void Create()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BossFish", DataClassHandler<GameData>.data.nowLevel.ToString());
            TMonoSingleton<FishMgr>.S.CreateBossFish();
        }
    }
}
