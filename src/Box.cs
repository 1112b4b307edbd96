/*
 * A floating box that drifts in a straight line and, when the fishing line reaches it, adds its
 * contents to the saved box data. The constructor rolls the contents by type, loads the pooled
 * model with them, and then attaches a line movement toward endpos. On a hit it removes itself
 * from FishMgr, plays a splash and sends OnBoxAdd carrying the result of AddBox. On destruction
 * its model goes back to the object pool.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 具体箱子逻辑 
    /// </summary>
    public class Box : EntityInWater
    {
        private BoxTmpData m_Data;

        public Box(ResLoader loader, string prefeb, BoxTypeEnum type, Vector3 pos,Vector3 endpos) : base(loader)
        {
            // The data is built before the model because BoxModel chooses its sprite from it.
            m_Data = GenerateTypedBox(type);
            m_Model = AddComponent<BoxModel>(new BoxModel(loader));
            (m_Model as BoxModel).LoadModelObject(prefeb, pos,m_Data);

            m_Move = AddComponent<InWaterMove>(new InWaterMove(m_Model.ObjModel));
            m_Move.LoadMove(endpos, InWaterMoveType.Line);
        }

        protected override void Start()
        {
            base.Start();

            // This is the catch radius used by the base class's line distance check.
            m_Width = 0.6f;

            if(m_Move != null)
            {
                m_Move.SteerAgent.MaxVelocity = 0.6f;
                m_Move.EnableAutoRotate(false);
            }
        }

        /// <summary>
        /// 被切到播放特效放箱子到User。并发送消息
        /// </summary>
        protected override void OnKnifeHit()
        {
            // Clearing the flag stops the base check from hitting this box again on later ticks.
            isUnderWater = false;
            TMonoSingleton<FishMgr>.S.RemoveEntity<Box>(this);
            
            TMonoSingleton<EffectControl>.S.PlayWaterEffect(m_Model.TrsModel.position,0.5f);

            // The data is null for a coin box whose level has no map row, or for a type
            // GenerateTypedBox does not handle. In that case no reward is added or sent.
            if (m_Data != null)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnBoxAdd, DataClassHandler<GameData>.data.boxData.AddBox(m_Data.type, m_Data.amount,m_Data.time));
            }
        }

		protected override void OnDesotrySelf()
		{
			base.OnDesotrySelf();
			// The object is recycled rather than destroyed, matching the pool Allocate in
			// BoxModel.
			TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_Model.ObjModel);
		}

        //根据类型生成不同箱子数据
        private BoxTmpData GenerateTypedBox(BoxTypeEnum type)
        {
            BoxTmpData tmpData = null;
            switch (type)
            {
                case BoxTypeEnum.Coin:
                    var mapData = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel);
                    if (mapData != null)
                    {
                        // The coin value is based on the last fish listed for the current map.
                        var fishData = TDFishTable.GetData(mapData.FishIDs[mapData.FishIDs.Count - 1]);
                        // Example: skills 1028 = 30 and 1035 = 20 give 1.5, so the value is
                        // FishVal × 150. At 200% the value is FishVal × 300.
                        float coinRate = (100f + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1028).ToString()) + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1035).ToString())) / 100f;
                        // The rate is rounded to a whole percent so the product stays in
                        // BigInteger; 1.234 becomes 123. A missing fish row gives an amount of
                        // zero.
                        tmpData = new BoxTmpData(type, fishData == null ? (BigInteger)0 : fishData.FishVal * (BigInteger)Mathf.RoundToInt(100 * coinRate));
                    }
                    break;
                case BoxTypeEnum.Gem:
                    // A gem box holds a random count from RandomHelper.Range(2, 15).
                    tmpData = new BoxTmpData(type, RandomHelper.Range(2, 15));
                    break;
                case BoxTypeEnum.Equipment:
                    // BoxRanks holds ascending thresholds, and the first one above the roll picks
                    // the rank. Example: thresholds 60, 90, 100 and a roll of 75 give rank 1. A
                    // roll below none of them keeps rank 0.
                    int random = RandomHelper.Range(0, 100);
                    int rank = 0;
                    for (int i = 0; i < TDEquipBoxTable.BoxRanks.Count; i++)
                    {
                        if (random < TDEquipBoxTable.BoxRanks[i])
                        {
                            rank = i;
                            break;
                        }
                    }
                    // Table rows are one-based, so rank 0 reads row 1. A missing row gives an
                    // unlock time of zero seconds.
                    var equipBoxData = TDEquipBoxTable.GetData(rank + 1);
                    int unlockTime = equipBoxData == null ? 0 : equipBoxData.unlockTime;
                    // For equipment, amount carries the rank and time is a timestamp unlockTime
                    // seconds from now.
                    tmpData = new BoxTmpData(type, (BigInteger)rank, GameExtensions.GetTimeStampAfterSec(GameExtensions.GetTimeStamp(), unlockTime));
                    break;
            }
            return tmpData;
        }

        /// <summary>
        /// 箱子数据结构
        /// </summary>
        public class BoxTmpData
        {
            public BoxTypeEnum type;
            public BigInteger amount;
            /// <summary>
            /// The unlock timestamp, set only for equipment boxes.
            /// </summary>
            public string time;
            public BoxTmpData(BoxTypeEnum type, BigInteger amount)
            {
                this.type = type;
                this.amount = amount;
            }
            public BoxTmpData(BoxTypeEnum type, BigInteger amount, string time)
            {
                this.type = type;
                this.amount = amount;
                this.time = time;
            }
        }
    }
}
