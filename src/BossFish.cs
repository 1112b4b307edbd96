/*
 * A boss fish that takes several knife hits instead of being caught at once. Start reads its hit
 * points from the fish table, attaches a world-space HP slider, marks FishMgr as in a boss fight
 * and switches the water colour, noise and music. Each knife contact deals damage once, with a
 * chance to crit. At zero HP the boss goes through OnCatched, which restores the normal water and
 * music. While it lives, every other fish in FishMgr evades it; if it is destroyed while still
 * underwater, that counts as a miss.
 */
using Ixberex;
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class BossFish : Fish
    {
        /// <summary>
        /// Current hit points, lowered by each counted knife hit and clamped to 0 on the killing
        /// blow.
        /// </summary>
        private double m_Hp;
        /// <summary>
        /// Full hit points from the fish table; the slider is created against this value.
        /// </summary>
        private double MAX_HP;
        private HPSliderHandler m_HpSlider;
        /// <summary>
        /// Latch that makes one knife contact count as one hit; OnKnifeHit sets it and
        /// AfterKnifeHit decides whether it stays set.
        /// </summary>
        private bool m_IsHited;
        /// <summary>
        /// Timer id for the warning callback; -1 means none, and only positive ids are cancelled.
        /// </summary>
        private int m_WarningTimer = -1;

        public BossFish(ResLoader loader, string prefeb, int id, Vector3 pos, Vector3 endpos)
            : base(loader, prefeb, id, pos, endpos)
        {
        }

        protected override void Start()
        {
            // Runs first because Fish.Start sets MaxVelocity and m_Width, which the boss values
            // below replace.
            base.Start();

            TMonoSingleton<FishMgr>.S.IsBossing = true;

            // fishHp is table text, so a non-numeric value throws here before the slider is bound.
            m_Hp = MAX_HP = double.Parse(m_Data.fishHp);
            m_Width = 1.6f;
            m_Move.SteerAgent.Mass = 20f;
            m_Move.SteerAgent.MaxVelocity = 0.7f;
            // Must follow the MAX_HP assignment, since the slider is built with that maximum.
            BindHpSlider();
            // Cancels a timer left from an earlier Start so two warning callbacks never run at
            // once.
            if (m_WarningTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_WarningTimer);
            }
            m_WarningTimer = TMonoSingleton<Timer>.S.Post2Scale(OnWarning, 1, -1);
            AddFishFocus(true);

            TMonoSingleton<EffectControl>.S.ChangeWaterColor(TSingleton<ColorModule>.S.GetEffectColorByIndex(1), 0.5f);

            TMonoSingleton<EffectControl>.S.ShowWaterNoise(true, 1f);
            TMonoSingleton<AudioMgr>.S.PlayBg("Music_boss");

            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("GenerateBoss", m_Data.id.ToString());
        }

        public override void Tick(float dt)
        {
            base.Tick(dt);
        }

        protected override void OnKnifeHit()
        {
            if (m_IsHited)
            {
                return;
            }
            // Damage is 100 plus 10 per enableFishExp, e.g. 3 gives 130; a crit happens when the
            // skill 1041 rate exceeds randomCoin.
            int randomCoin = RandomHelper.Range(0, 100);
            //额外增加暴击与经验加成
            int crirate = Int32.Parse(TSingleton<SkillMgr>.S.GetValueById(1041).ToString());
            int fishDamage = 100 + DataClassHandler<GameData>.data.fishData.enableFishExp * 10;
            bool isCri = crirate > randomCoin;
            if (isCri)
            {
                // Crit multiplier is 2 plus skill 1040 as a percent, e.g. 50 gives 2.5.
                float critdmg = (200 + float.Parse(
                                    TSingleton<SkillMgr>.S.GetValueById(1040).ToString())) /
                                100;
                // Integer fixed point in thousandths: 130 * 2500 / 1000 = 325.
                fishDamage = (fishDamage * ((int)(critdmg * 1000))) / 1000;
            }

            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BossFishHit",
                DataClassHandler<GameData>.data.nowLevel.ToString());
            WorldUIPanel.S.CreateHurtText(m_Model.TrsModel, isCri, fishDamage.ToString());
            // A hit can push HP below zero, so the kill branch clamps it back to 0.
            m_Hp -= fishDamage;
            m_HpSlider.Refesh(m_Hp);
            if (m_Hp <= 0)
            {
                m_Hp = 0;
                // Clearing isUnderWater makes OnDesotrySelf skip the miss path later.
                isUnderWater = false;
                UnBindHpSlider();
                OnCatched(false, 2.5f);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BossFishKill",
                DataClassHandler<GameData>.data.nowLevel.ToString());
                TMonoSingleton<EffectControl>.S.PlayBigFishEffect(m_Model.TrsModel, Vector3.zero);
                m_Model.ObjModel.transform.localRotation = Quaternion.identity;
                m_Anim.PlayCatchAnim(2.5f);
            }
            // Set on every counted hit, killing or not, so further calls return until
            // AfterKnifeHit clears it.
            m_IsHited = true;
        }

        protected override void AfterKnifeHit()
        {
            // Keeps the latch while the boss is still underwater and within m_Width (1.6) of the
            // knife's Nood, so a knife resting on the boss does not hit again; moving away re-arms
            // it.
            if (isUnderWater && Vector2.Distance(m_Model.TrsModel.position, m_Knife.Nood.transform.position) < m_Width)
            {
                m_IsHited = true;
            }
            else
            {
                m_IsHited = false;
            }
        }

        protected override void OnDesotrySelf()
        {
            TMonoSingleton<FishMgr>.S.IsBossing = false;
            // Stops the warning callback so it cannot re-add evade targets after the boss is gone.
            if (m_WarningTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_WarningTimer);
                m_WarningTimer = -1;
            }
            AddFishFocus(false);
            // Still underwater means it swam off uncaught: announce the miss and restore level
            // colour, noise and music, which OnCatched does on the caught path.
            if (isUnderWater)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnBossMiss);
                TMonoSingleton<EffectControl>.S.ChangeWaterColor(
                    DataClassHandler<GameData>.data.nowLevel, 0.5f);
                TMonoSingleton<EffectControl>.S.ShowWaterNoise(false, 0);
                TMonoSingleton<AudioMgr>.S.PlayBg("Music_bg");
            }
            UnBindHpSlider();
            base.OnDesotrySelf();
        }

        /// <summary>
        /// The base call pays out coins; afterwards the boss-specific events fire and the level's
        /// water and music come back.
        /// </summary>
        public override void OnCatched(bool needface = true, float dur = 0.8f)
        {
            base.OnCatched(needface, dur);
            if (m_Data != null)
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("KillBoss", m_Data.id.ToString());
            }
            TSingleton<EventSystem>.S.Send(EventID.OnBossCatch);
            TMonoSingleton<EffectControl>.S.ChangeWaterColor(
                DataClassHandler<GameData>.data.nowLevel, 0.5f);
            TMonoSingleton<EffectControl>.S.ShowWaterNoise(false, 0);
            TMonoSingleton<AudioMgr>.S.PlayBg("Music_bg");
        }

        protected override void DisposeGC()
        {
            base.DisposeGC();

            m_HpSlider = null;
        }

        void BindHpSlider()
        {
            m_HpSlider = WorldUIPanel.S.CreateHpSlider(m_Model.TrsModel, MAX_HP);
        }

        void UnBindHpSlider()
        {
            WorldUIPanel.S.RecycleHpSlider(m_HpSlider);
        }

        /// <summary>
        /// Each timer tick re-applies the evade target to all other fish, including any spawned
        /// after Start.
        /// </summary>
        void OnWarning(int count)
        {
            AddFishFocus(true);
        }

        /// <summary>
        /// Skips the boss itself; true aims each fish's Evade at the boss, false only clears the
        /// target.
        /// </summary>
        void AddFishFocus(bool state)
        {
            TMonoSingleton<FishMgr>.S.Fishs.ForEach(p =>
            {
                if (p != this)
                {
                    if(state)
                        p.modelMove.AddEvade(this);
                    else
                        p.modelMove.RemoveEvade();
                }
            });
        }
    }
}
