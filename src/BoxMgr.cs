/*
 * Spawns coin, gem and equipment boxes on three independent countdowns, each a BoxHandler that
 * calls FishMgr.CreateBox when it runs out. Tick feeds frame time into all three. Game events (map
 * level-up, gem spending, boss catches) shorten chosen countdowns by fixed amounts. A skill value
 * scales the length of every countdown after its next reset. Init must run before Tick, since Tick
 * uses the handlers unchecked.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class BoxMgr : TSingleton<BoxMgr>
    {
        private BoxHandler m_CoinBoxHandler;
        private BoxHandler m_GemBoxHandler;
        private BoxHandler m_ItemHandler;
        
        public void Init()
        {
            // Spawn intervals in seconds come from the const table.
            m_CoinBoxHandler = new BoxHandler(BoxTypeEnum.Coin, CreateCoinBox, 
                TDConstTable.QueryFloat(ConstType.COIN_BOX_SPAWNTIME));
            m_GemBoxHandler = new BoxHandler(BoxTypeEnum.Gem, CreateGemBox,
                TDConstTable.QueryFloat(ConstType.GEM_BOX_SPAWNTIME));
            m_ItemHandler = new BoxHandler(BoxTypeEnum.Equipment, CreateItemBox, 
                TDConstTable.QueryFloat(ConstType.EQUIP_BOX_SPAWNTIME));

            TSingleton<EventSystem>.S.Register(EventID.OnBossCatch, OnBossCatch);
            TSingleton<EventSystem>.S.Register(EventID.OnGemAdd, OnGemAdd);
            TSingleton<EventSystem>.S.Register(EventID.OnMapLevelUp, OnMapLvlUp);
            TSingleton<EventSystem>.S.Register(EventID.OnCoreItemLevelUp, OnCoreItemLevelUp);
            // Applies the current skill rate at once rather than waiting for the first level-up
            // event.
            OnCoreItemLevelUp();
        }

        public void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMapLevelUp, OnMapLvlUp);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGemAdd, OnGemAdd);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnBossCatch, OnBossCatch);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCoreItemLevelUp, OnCoreItemLevelUp);
        }

        void CreateCoinBox()
        {
            TMonoSingleton<FishMgr>.S.CreateBox(BoxTypeEnum.Coin);
        }

        void CreateGemBox()
        {
            TMonoSingleton<FishMgr>.S.CreateBox(BoxTypeEnum.Gem);
        }

        void CreateItemBox()
        {
            TMonoSingleton<FishMgr>.S.CreateBox(BoxTypeEnum.Equipment);
        }

        public void Tick(float deltaTime)
        {
            m_CoinBoxHandler.OnTick(deltaTime);
            m_GemBoxHandler.OnTick(deltaTime);
            m_ItemHandler.OnTick(deltaTime);
        }

        void OnMapLvlUp(int key, params object[] param)
        {
            if (m_CoinBoxHandler != null)
            {
                // A map level-up takes 60 seconds off the coin and equipment countdowns.
                m_CoinBoxHandler.OnBoost(60);
            }
            if (m_ItemHandler != null)
            {
                m_ItemHandler.OnBoost(60);
            }
        }

        void OnGemAdd(int key, params object[] param)
        {
            if (param != null && param.Length > 0 && m_GemBoxHandler != null)
            {
                float value = float.Parse(param[0].ToString());
                // Only negative amounts (gems spent) count; each gem is worth 10 seconds, e.g. -3
                // takes 30 seconds off.
                if (value < 0)
                {
                    m_GemBoxHandler.OnBoost(value * -10);
                } 
            }
        }

        void OnBossCatch(int key, params object[] param)
        {
            if (m_CoinBoxHandler != null)
            {
                m_CoinBoxHandler.OnBoost(60);
            }
        }

        void OnCoreItemLevelUp(int key = 0, params object[] param)
        {
           // Skill 1031 is a percent reduction, e.g. 20 gives a rate of 0.8.
           float reduceRate = (100 -
                                (float.Parse(TSingleton<SkillMgr>.S.GetValueById(1031).ToString())))/100;
           m_CoinBoxHandler.SetTimeRate(reduceRate);
           m_GemBoxHandler.SetTimeRate(reduceRate);
            m_ItemHandler.SetTimeRate(reduceRate);
        }

        public void FasterEquipBox(int sec)
        {
            if (m_ItemHandler != null)
            {
                m_ItemHandler.OnBoost(sec);
            }
        }
    }

    /// <summary>
    /// A repeating countdown that fires its callback and restarts; frame ticks and boosts both
    /// subtract time through OnBoost.
    /// </summary>
    public class BoxHandler
    {
        private float m_Timer;
        private BoxTypeEnum m_Type;
        private float m_TotalTime;
        private System.Action m_Callback;
        /// <summary>
        /// Multiplies the full interval at each reset, so a rate change only shows on the next
        /// cycle.
        /// </summary>
        private float m_TimeRate = 1;

        public BoxHandler(BoxTypeEnum type, System.Action callback, float time)
        {
            m_Type = type;
            m_Callback = callback;
            // m_TimeRate is still 1 here, so m_TotalTime holds the raw interval and the rate is
            // applied in ResetTimer.
            m_TotalTime = time * m_TimeRate;
            ResetTimer();
        }

        void ResetTimer()
        {
            // E.g. a 100-second interval at rate 0.8 restarts the countdown at 80.
            m_Timer = m_TotalTime * m_TimeRate;
        }

        public void SetTimeRate(float rate)
        {
            m_TimeRate = rate;
        }

        public void OnTick(float deltaTime)
        {
            OnBoost(deltaTime);
        }

        /// <summary>
        /// Any overshoot is dropped: a 60-second boost on 10 remaining seconds spawns one box and
        /// restarts at the full scaled interval. A timer at or below 0 is not decremented.
        /// </summary>
        public void OnBoost(float time)
        {
            if (m_Timer > 0)
            {
                m_Timer -= time;
                if (m_Timer <= 0)
                {
                    // Resetting before the callback means the next cycle is already counting if
                    // the callback throws.
                    ResetTimer();
                    m_Callback?.Invoke();
                }
            }
        }
    }

    
}
