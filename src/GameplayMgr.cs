/*
 * Boots and runs the gameplay session as a MonoBehaviour singleton. InitGameplay loads saved
 * player data, then brings up the upgrade handlers, resource loader and pools, level, fish, boat,
 * equipment, crew, skill and task managers, opens the gameplay panels and hooks application pause
 * and focus events. Update ticks the entity manager every frame, but the fish and boat managers
 * only after InitGameplay has finished. Play time is stamped into the save on a repeating timer,
 * and on start or resume the gap since the last stamp can open the offline panel.
 */
using Ixberex;
using System;
using UnityEngine;

namespace SydaTia.Game
{
	public class GameplayMgr : TMonoSingleton<GameplayMgr>
	{
        #region field attribute
        private PlayerInfoMgr m_PlayerInfoMgr;
        private ResLoader m_Loader;
        private SpritesHandler m_SprHandler;

        public Transform trsRootEffect;
        public Transform trsRootEntity;
        public bool isGuided;

        public SpritesHandler GameSprHandler { get { return m_SprHandler; }}

        /// <summary>
        /// Set at the end of InitGameplay; until then Update skips fish and boat ticking.
        /// </summary>
        private bool m_IsInit;
        /// <summary>
        /// Id of the repeating play-time timer, kept so StartTimeRecord can cancel it before
        /// posting a new one.
        /// </summary>
        private int m_GameplayTimer;
        #endregion
        #region Mgr method
        public void InitGameplay()
        {
            // Constructing PlayerInfoMgr calls Load and enables auto-save, so it comes first,
            // before the managers below that read DataClassHandler<GameData>.data.
            m_PlayerInfoMgr = new PlayerInfoMgr();

            TSingleton<UpgradeHandlerMgr>.S.InitAllHandler();

            m_Loader = ResLoader.Allocate("Game");
            m_SprHandler = new SpritesHandler();
            // InitGamePool loads through m_Loader, so the loader must be allocated before this
            // call.
            InitGamePool();

            TSingleton<LevelMgr>.S.Init();

            TMonoSingleton<FishMgr>.S.Init(m_Loader);
            TMonoSingleton<BoatMgr>.S.Init(m_Loader);

            TSingleton<EquipMgr>.S.Init();
            TSingleton<CrewMgr>.S.Init();
            // SkillMgr.Init reads owned crews from CrewMgr, so it comes after CrewMgr.Init.
            TSingleton<SkillMgr>.S.Init();

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.WorldUIPanel);

            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationPauseChange, OnGamePauseChange);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationFocusChange, OnGameFocusChange);

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GamingPanel);

            SoundButton.defaultClickSound = "Effect_Click";

            TMonoSingleton<AudioMgr>.S.PlayBg("Music_bg");

            // CheckTimeReward ends by calling StartTimeRecord, so this also starts the play-time
            // timer.
            CheckTimeReward();
            TSingleton<TaskMgr>.S.Init();

            // A missing PlayerPrefs entry defaults to 1, which turns the higher quality on.
            TMonoSingleton<EffectControl>.S.SetQuality(PlayerPrefs.GetInt("Quailty123123", 1) == 1);
            m_IsInit = true;
            GameExtensions.CallWithDelay(this, () =>
            {
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.LogoPanel);
            }, 0.5f);

            TMonoSingleton<DataAnalysisMgr>.S.CustomEventDailySingle("StartGaming");
        }


        protected void InitGamePool()
        {
            TMonoSingleton<EffectControl>.S.InitEffectControl(m_Loader);
            TMonoSingleton<FishMgr>.S.InitPool(m_Loader);

            // Each pool is registered under the same name as the asset it was loaded from, so
            // callers fetch it by that name.
            var prefab = m_Loader.LoadSync("InfoItemBase") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("InfoItemBase", prefab, 30, 3);

            prefab = m_Loader.LoadSync("RewardItemPrefeb") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("RewardItemPrefeb", prefab, 30, 3);
        }

        /// <summary>
        /// Saves the timestamp immediately, then every 60 seconds, repeating without end (-1); a
        /// timer from an earlier start is cancelled first.
        /// </summary>
        public void StartTimeRecord()
        {
            OnGameTimeRecord(0);
            TMonoSingleton<Timer>.S.Cancel(m_GameplayTimer);
            m_GameplayTimer = TMonoSingleton<Timer>.S.Post2Really(OnGameTimeRecord, 60, -1);
        }

        private void Update()
        {
            TSingleton<EntityMgr>.S.Tick(Time.deltaTime);
            if (m_IsInit)
            {
                TMonoSingleton<FishMgr>.S.Tick(Time.deltaTime);
                TMonoSingleton<BoatMgr>.S.Tick(Time.deltaTime);
            }
        }

        public void NewGame()
        {
            // The counter persists in PlayerPrefs; on the first new game the missing key reads 0,
            // so 1 is stored and reported.
            var newcount = PlayerPrefs.GetInt("NewGameCount", 0) + 1;
            PlayerPrefs.SetInt("NewGameCount", newcount);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("NewGameCount", newcount.ToString());
            TMonoSingleton<FishMgr>.S.NewGame();
            // PlayerInfoMgr.NewGame zeroes coins, clears core data, resets the level to 1 and
            // starts a level switch; the NewGame event sent last reaches listeners such as
            // SkillMgr's core refresh only after that reset.
            PlayerInfoMgr.NewGame();
            TMonoSingleton<BoatMgr>.S.NewGame();
            TSingleton<EventSystem>.S.Send(EventID.NewGame); 
        }
        #endregion

        #region private method

        #region callback
        private void OnGamePauseChange(int key, params object[] args)
        {
            // args[0] is the pause state; only an unpause (false) checks for offline reward, which
            // also restarts the time record.
            var state = (bool)args[0];
            if (!state)
            {
                Log.i("Game Unpause.");
                CheckTimeReward();
            }
        }

        private void OnGameFocusChange(int key, params object[] args)
        {
            var state = (bool)args[0];
            // Saves only when focus is lost (state false).
            if (state) return;
            DataClassHandler<GameData>.Save();
        }

        /// <summary>
        /// Stamps the current time into the save and writes it to disk; the count passed by the
        /// timer is ignored.
        /// </summary>
        private void OnGameTimeRecord(int count)
        {
            DataClassHandler<GameData>.data.SetLastPlayTime(GameExtensions.GetTimeStamp());
            DataClassHandler<GameData>.Save();
        }

        private void CheckTimeReward()
        {
            var timeStr = DataClassHandler<GameData>.data.lastPlayTimeString;
            // A stored "0" means no play time has been recorded, so a first session opens no
            // offline panel but still starts recording.
            if (timeStr != "0")
            {
                DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                var timeNow = GameExtensions.GetTimeStamp();
                if (!string.IsNullOrEmpty(timeNow))
                {
                    var lng = long.Parse(timeNow);
                    long.TryParse(timeStr, out lng);

                    // The stored value counts milliseconds since 1970.
                    var lastTime = date.AddMilliseconds(lng);
                    // The timestamp counts from the epoch in UTC, so it is compared with UTC now.
                    var minutes = (int)(DateTime.UtcNow - lastTime).TotalMinutes;
                    Log.i(minutes);
                    // Only gaps longer than two whole minutes count: a stamp 10.5 minutes old
                    // truncates to 10 and opens the offline panel with 10, while 2.9 minutes
                    // truncates to 2 and does nothing.
                    if (minutes > 2)
                    {
                        Log.i("from last time played: " + minutes);
                        TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.OfflinePanel, null, minutes);
                    }
                }
            }
            // Runs on every path, so the timer restarts and the stamp refreshes right after the
            // gap has been measured.
            StartTimeRecord();
        }

        public bool CheckisOnline()
        {
            // Only NotReachable counts as offline; carrier or local-area reachability both return
            // true.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }
            return true;
        }

        #endregion
        #endregion
    }
}
