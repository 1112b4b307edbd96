/*
 * A regular catchable fish built from a fish table row: the constructor adds model, movement and
 * animation components and aims the fish in a line toward an end point. Start picks a swim speed.
 * OnCatched plays the catch animation, hands the fish to FishMgr and pays out coins scaled by
 * several skill bonuses and a possible crit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class Fish : EntityInWater
    {
        /// <summary>
        /// Group fish swim at a fixed speed instead of a random one.
        /// </summary>
        protected bool m_IsGroup;
        protected TDFish m_Data;
        protected FishAnim m_Anim;

        public Fish(ResLoader loader, string prefeb, int id, Vector3 pos, Vector3 endpos, bool isGroup = false) :
            base(loader)
        {
            m_Data = TDFishTable.GetData(id);
            m_IsGroup = isGroup;
            m_Model = AddComponent(new FishModel(loader));
            (m_Model as FishModel).LoadModelObject(prefeb, m_Data, pos);
            m_Move = AddComponent(new InWaterMove(m_Model.ObjModel));
            m_Move.LoadMove(endpos, InWaterMoveType.Line);
            m_Anim = AddComponent(new FishAnim(m_Model as FishModel, m_Data, loader));
        }

        public EntityModel modelCtrl
        {
            get { return m_Model; }
        }

        public FishAnim FishAnim
        {
            get { return m_Anim; }
        }

        public int GetID()
        {
            return m_Data.id;
        }

        protected override void Start()
        {
            base.Start();
            // A missing steering agent means the model never loaded, so the fish is collected at
            // once instead of swimming.
            if (m_Move != null && m_Move.SteerAgent != null)
            {
                if (!m_IsGroup)
                {
                    m_Move.SteerAgent.MaxVelocity = RandomHelper.Range(0.8f, 2f);
                }
                else
                {
                    m_Move.SteerAgent.MaxVelocity = 1;
                }
                // E.g. a random 1.5 with needScale 0.8 gives 1.2.
                m_Move.SteerAgent.MaxVelocity *= m_Data.needScale;
            }
            else
            {
                isUnderWater = false;
                TMonoSingleton<FishMgr>.S.GetFish(this, true, 0.6f);
            }

            // Set after the speed setup; BossFish overrides it after calling base.Start.
            m_Width = 0.35f;
        }

        protected override void OnDesotrySelf()
        {
            base.OnDesotrySelf();
            if (m_Model != null && m_Model.ObjModel != null)
            {
                // Returns the visual object to the pool instead of destroying it.
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_Model.ObjModel);
            }
        }

        protected override void DisposeGC()
        {
            base.DisposeGC();
            m_Model = null;
            m_Anim = null;
            m_Data = null;
        }

        public override void OnCatched(bool needface = true, float dur = 0.8f)
        {
            base.OnCatched(needface, dur);
            if (m_Anim != null)
            {
                m_Anim.PlayCatchAnim(dur);
            }
            if (m_Move != null)
            {
                m_Move.EnableAutoRotate(false);
            }
            if (m_Model != null)
            {
                (m_Model as FishModel).modelRenderer.SetShadowState(false);
            }

            //暴击率加成
            int crirate = Int32.Parse(TSingleton<SkillMgr>.S.GetValueById(1039).ToString());
            int randomCoin = RandomHelper.Range(0, 100);

            TMonoSingleton<FishMgr>.S.GetFish(this, needface, dur);
            // The golden fish is worth its own value times the value of the most valuable fish
            // FishMgr reports.
            BigInteger bonus = m_Data.FishVal;
            if (m_Data.id == TDConstTable.QueryInt(ConstType.GOLDEN_FISH_ID))
            {
                bonus *= TDFishTable.GetData(TMonoSingleton<FishMgr>.S.GetMostValuableFishId()).FishVal;
            }
            //商店成长谱系加成
            //watch加成
            float shopBonus = ((100 + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1021).ToString())))/
                         100f;
            //专精0，高价位鱼成长谱系加成
            float allBonus = (100 +
                              float.Parse(
                                  TSingleton<SkillMgr>.S.GetValueById(1035)
                                      .ToString()) +
                              + DataClassHandler<GameData>.data.fishData.enableFishExp
                              + ((int)DataClassHandler<GameData>.data.spinBonusRate - 1) * 100) / 100f;
            // Both factors become ten-thousandths so the BigInteger can be multiplied by ints:
            // 1000 * 12000 * 11500 / 10000 / 10000 = 1380.
            allBonus *= 10000;
            shopBonus *= 10000;
            bonus = bonus * (int) shopBonus * (int) allBonus / 10000 / 10000;
           
            //觉醒暴击加成
            if (crirate > randomCoin)
            {
                float critcoin = (200 + float.Parse(
                                      TSingleton<SkillMgr>.S.GetValueById(1040)
                                          .ToString())) / 100;
                // Same crit formula as the boss hit, e.g. skill 1040 at 50 makes 1380 into 3450.
                bonus = (bonus * ((int) (critcoin * 1000))) / 1000;
            }
           
            PlayerInfoMgr.AddCoins(bonus);
            if (m_Model != null && m_Model.TrsModel != null)
            {
                WorldUIPanel.S.CreateScoreText(m_Model.TrsModel, bonus.BigToShortString());
            }
        }

        /// <summary>
        /// Coroutine that pays the given amount again after 0.03 seconds and shows its score text.
        /// </summary>
        IEnumerator DoubleFish(BigInteger value)
        {
            yield return new WaitForSeconds(0.03f);
            PlayerInfoMgr.AddCoins(value);
            WorldUIPanel.S.CreateScoreText(m_Model.TrsModel, value.BigToShortString());
        }
    }
}
