/*
 * Spawns and tracks the fish, boss fish, boxes and birds that cross the gameplay camera's view.
 * Init loads the current map row, builds pools for that map's fish and boss, and creates the timed
 * creators. Tick then drives those creators, the boss creator and BoxMgr each frame. Every fish,
 * boss and box is kept in m_Items, and fish are also kept in m_Fishs; RemoveEntity takes an entity
 * out of both. While golden time runs, every fish spawn id is swapped for the golden fish id and
 * the water is recoloured.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;
using System;
using DG.Tweening;

namespace SydaTia.Game
{
    public class FishMgr : TMonoSingleton<FishMgr>
    {
        #region enum
        /// <summary>
        /// Max is only a count; CreateGroupFishAsync picks one of the first four values.
        /// </summary>
        public enum GenLocation
        {
            Up = 0,
            Down,
            Left,
            Right,
            Max,
        }
        #endregion

        #region Data
        public Transform trsFishRoot;

        /// <summary>
        /// Holds fish only, as a subset of m_Items.
        /// </summary>
        private List<Fish> m_Fishs = new List<Fish>();
        public List<Fish> Fishs { get { return m_Fishs; } }

        private List<EntityInWater> m_Items = new List<EntityInWater>();

        /// <summary>
        /// Timed spawners ticked by Tick; NewGame empties the list.
        /// </summary>
        private List<TimeCreater> m_Creaters;

        private ResLoader m_ResLoader;

        /// <summary>
        /// Prefab names pooled for the current map; ResetFishPool removes and releases them. Boss
        /// pools persist across maps and are added only once per prefab.
        /// </summary>
        private List<string> m_FishPools = new List<string>();
        private List<string> m_BossFishPools = new List<string>();

        private TDMap m_MapData;
        public TDMap CurMapData { get { return m_MapData; } }

        private BossFishCreater m_BossFishCreater;
        public BossFishCreater BossFishCreater { get { return m_BossFishCreater; } }

        [SerializeField]
        private AnimationCurve m_Curve;

        private bool m_Bossing;
        public bool IsBossing
        {
            get { return m_Bossing; }
            set { m_Bossing = value; }
        }

        #endregion

        #region API
        /// <summary>
        /// Order matters here. OnLevelUp(0) fills m_MapData before ResetFishPool reads its FishIDs,
        /// and InitCreater must run before Tick iterates m_Creaters.
        /// </summary>
        public void Init(ResLoader loader)
        {
            m_ResLoader = loader;

            OnLevelUp(0);

            ResetFishPool();

            InitCreater();

            m_BossFishCreater = new BossFishCreater(TDConstTable.QueryFloat(ConstType.BOSS_FISH_SPAWNTIME, 0f));

            TSingleton<BoxMgr>.S.Init();
            
            TSingleton<EventSystem>.S.Register(EventID.OnMapLevelUp, OnLevelUp);
        }

        /// <summary>
        /// Unsubscribes the map level-up handler and tears down BoxMgr.
        /// </summary>
        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<BoxMgr>.S.OnDestroy();
        }

        /// <summary>
        /// Pools the golden fish here because CreateFish can swap any id for it, whatever the map.
        /// </summary>
        public void InitPool(ResLoader loader)
        {
            TDFish data = TDFishTable.GetData(TDConstTable.QueryInt(ConstType.GOLDEN_FISH_ID, 0));
            GameObject fishPrefab = loader.LoadSync(data.fishPrefab) as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool(data.fishPrefab, fishPrefab,800,100);

            GameObject box = loader.LoadSync("Box") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("Box", box, 20, 1);

            GameObject bird = loader.LoadSync("GemBird") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("GemBird", bird, 5, 1);
        }

        /// <summary>
        /// Frees the previous map's fish pools and resources, then adds a pool for each id in the
        /// current map row, skipping ids that have no table row. The boss pool is added only if its
        /// prefab isn't already pooled, and it is never removed here.
        /// </summary>
        public void ResetFishPool()
        {
            m_FishPools.ForEach(p =>
            {
                TMonoSingleton<GameObjectPoolMgr>.S.RemovePool(p,false);
                m_ResLoader.ReleaseRes(p);
            });
            m_FishPools.Clear();

            m_MapData.FishIDs.ForEach(p =>
            {
                TDFish data = TDFishTable.GetData(p);
                if(data != null)
                {
                    TMonoSingleton<GameObjectPoolMgr>.S.AddPool(data.fishPrefab, m_ResLoader.LoadSync(data.fishPrefab) as GameObject, 800, 50);
                    m_FishPools.Add(data.fishPrefab);
                }
            });

            TDFish data_ = TDFishTable.GetData(m_MapData.fishBoss);
            if (data_ != null)
            {
                if(!m_BossFishPools.Contains(data_.fishPrefab))
                {
                    TMonoSingleton<GameObjectPoolMgr>.S.AddPool(data_.fishPrefab, (m_ResLoader.LoadSync(data_.fishPrefab) as GameObject), 5,1);
                    m_BossFishPools.Add(data_.fishPrefab);
                }
            }
        }

        #region OnEvent
        /// <summary>
        /// Only refreshes m_MapData; pools stay as they are until ResetFishPool runs.
        /// </summary>
        private void OnLevelUp(int key, params object[] param)
        {
            m_MapData = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel);
        }
        #endregion

        public void InitCreater()
        {
            m_Creaters = new List<TimeCreater>();

            m_Creaters.Add(new SingleFishCreater(TDConstTable.QueryFloat(ConstType.SINGLE_FISH_SPAWNTIME, 0f)));
            m_Creaters.Add(new FishGroupCreater(TDConstTable.QueryFloat(ConstType.GROUP_FISH_SPAWNTIME, 0f)));
        }

        /// <summary>
        /// After this, Tick ticks no creators until InitCreater runs again. Items are destroyed
        /// from the end of the list backwards, then both lists are emptied. The boss creator is
        /// left as is.
        /// </summary>
        public void NewGame()
        {
            m_Creaters.Clear();

            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                EntityBase.DestorySelf(m_Items[i]);
            }

            m_Fishs.Clear();
            m_Items.Clear();
        }

        public Fish CreateFish(int id, Vector3 pos, Vector3 endpos, bool isGroup = false)
        {
            // A positive timer id means golden time is active, so the requested id is replaced by
            // the golden fish.
            if (m_GoldenTimer > 0)
            {
                id = TDConstTable.QueryInt(ConstType.GOLDEN_FISH_ID, 0);
            }

            Fish fish = new Fish(m_ResLoader, TDFishTable.GetData(id).fishPrefab, id, pos, endpos, isGroup);

            m_Fishs.Add(fish);
            m_Items.Add(fish);
            return fish;
        }

        /// <summary>
        /// Converts a screen pixel to a world point on the gameplay camera and forces z to 0.
        /// </summary>
        public Vector3 GetScreenEdge(float widthOffset, float heightOffset)
        {
            Vector3 pos = TMonoSingleton<GameCamMgr>.S.gameplayCamera.ScreenToWorldPoint(new Vector3(widthOffset, heightOffset, 0));
            pos.z = 0f;
            return pos;
        }

        /// <summary>
        /// Uses the top-right corner as half-extents, treating the view as symmetric around the
        /// origin, and places start and end 2 units outside opposite edges. Example: with a corner
        /// at (5, 9), Up starts at y = 11 and ends at y = -11, each with x random in -5..5; Left
        /// starts at x = -7 and ends at x = 7. Max leaves both points at zero.
        /// </summary>
        private Vector3[] RandomPosByLocation(GenLocation location)
        {
            Vector3 temp = GetScreenEdge(Screen.width, Screen.height);
            float offset = 2f;
            Vector3 start = Vector3.zero;
            Vector3 end = Vector3.zero;

            switch (location)
            {
                case GenLocation.Up:
                    start.y = temp.y + offset;
                    start.x = RandomHelper.Range(-temp.x, temp.x);
                    end.y = -start.y;
                    end.x = RandomHelper.Range(-temp.x, temp.x);
                    break;
                case GenLocation.Down:
                    start.y = -(temp.y + offset);
                    start.x = RandomHelper.Range(-temp.x, temp.x);
                    end.y = -start.y;
                    end.x = RandomHelper.Range(-temp.x, temp.x);
                    break;
                case GenLocation.Left:
                    start.x = -(temp.x + offset);
                    start.y = RandomHelper.Range(-temp.y, temp.y);
                    end.x = -start.x;
                    end.y = RandomHelper.Range(-temp.y, temp.y);
                    break;
                case GenLocation.Right:
                    start.x = temp.x + offset;
                    start.y = RandomHelper.Range(-temp.y, temp.y);
                    end.x = -start.x;
                    end.y = RandomHelper.Range(-temp.y, temp.y);
                    break;
            }

            Vector3[] dir = { start, end };
            return dir;
        }

        public void CreateFishByLocation(int id, int location)
        {
            CreateFishByLocation(id, (GenLocation)location);
        }

        public void CreateFishByLocation(int id, GenLocation location)
        {
            // Negative ids are skipped, including the -1 that RandomFishId returns when map data
            // is missing.
            if (id < 0)
                return;

            Vector3[] pos = RandomPosByLocation(location);
            CreateFish(id, pos[0], pos[1]);
        }

        public void CreateFishGroup(int id, int num)
        {
            // The swap is applied once for the whole group, and CreateFish checks again for each
            // fish, so if golden time starts partway through, the remaining fish become golden.
            if (m_GoldenTimer > 0)
            {
                id = TDConstTable.QueryInt(ConstType.GOLDEN_FISH_ID, 0);
            }

            StartCoroutine(CreateGroupFishAsync(id, num));
        }

        /// <summary>
        /// Every fish in the group shares one side and one path. Each fish spawns 0.15 s after the
        /// previous one, the first included, so 5 fish finish spawning at 0.75 s. Each gets a
        /// jitter of up to ±0.5 across its direction of travel, applied to both start and end so
        /// the paths stay parallel.
        /// </summary>
        IEnumerator CreateGroupFishAsync(int id, int num)
        {
            GenLocation dir = (GenLocation)RandomHelper.Range(0, 4);
            Vector3[] vec = RandomPosByLocation(dir);

            for (int i = 0; i < num; i++)
            {
                yield return new WaitForSeconds(0.15f);

                float offsetX = dir == GenLocation.Down || dir == GenLocation.Up ? RandomHelper.Range(-0.5f, 0.5f) : 0f;
                float offsetY = dir == GenLocation.Left || dir == GenLocation.Right ? RandomHelper.Range(-0.5f, 0.5f) : 0f;

                CreateFish(id, vec[0] + new Vector3(offsetX, offsetY, 0), vec[1] + new Vector3(offsetX, offsetY, 0), true);
            }
        }

        public BossFish CreateBossFish(Vector3 pos, Vector3 dir)
        {
            // The boss id comes from the current level's map row and is never swapped for the
            // golden fish. An id of 0 or less creates nothing and returns null.
            int id = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel).fishBoss;
            if (id > 0)
            {
                BossFish fish = new BossFish(m_ResLoader, TDFishTable.GetData(id).fishPrefab, id, pos, dir);
                m_Fishs.Add(fish);
                m_Items.Add(fish);
                return fish;
            }
            return null;
        }

        public void CreateBossFish()
        {
            Vector3[] pos = RandomPosByLocation(GenLocation.Up);
            CreateBossFish(pos[0], pos[1]);
        }

        public void CreateBox(BoxTypeEnum type)
        {
            Vector3[] pos = RandomPosByLocation(GenLocation.Up);
            Box box = new Box(m_ResLoader, "Box", type, pos[0], pos[1]);
            m_Items.Add(box);
        }

        public void CreateBird()
        {
            Vector3[] pos = RandomPosByLocation(GenLocation.Down);
            // The bird is not added to m_Items, so NewGame and RemoveEntity don't track it.
            Bird bird = new Bird(m_ResLoader, "GemBird", pos[0], pos[1]);
        }

        /// <summary>
        /// Records the catch and sends OnCatch right away. The fish model then moves linearly to
        /// the tank over time; when it arrives, the tank sound and boat animation play and the fish
        /// is removed. A fish with no model is removed at once.
        /// </summary>
        public void GetFish(Fish fish, bool needface = true, float time = 0.6f)
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Effect_Fish", false);
            DataClassHandler<GameData>.data.fishData.CatchFish(fish.GetID());

            if (fish.modelCtrl != null && fish.modelCtrl.TrsModel != null)
            {
                Vector3 from = fish.modelCtrl.TrsModel.position;
                Vector3 to = TMonoSingleton<BoatMgr>.S.GetTank();

                Vector3 dir = to - from;

                if (needface)
                {
                    fish.FishAnim.FaceToDir(dir);
                }

                fish.modelCtrl.TrsModel.DOMove(to, time).OnComplete(() =>
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Effect_Tank", false);
                    TMonoSingleton<BoatMgr>.S.ShowGetFishAnim();
                    RemoveEntity(fish);
                }).SetEase(Ease.Linear);
            }
            else
            {
                RemoveEntity(fish);
            }

            TSingleton<EventSystem>.S.Send(EventID.OnCatch, 1);
        }

        /// <summary>
        /// Destroys the entity first, then removes it from m_Fishs if it is a fish, and always from
        /// m_Items.
        /// </summary>
        public void RemoveEntity<T>(T entity) where T : EntityInWater
        {
            EntityBase.DestorySelf(entity);

            if (entity is Fish)
            {
                m_Fishs.Remove(entity as Fish);
            }
            m_Items.Remove(entity);

            entity = null;
        }

        public void Tick(float dt)
        {
            // Needs InitCreater to have run, so that m_Creaters exists.
            m_Creaters.ForEach(p => p.Tick(dt));

            if (m_BossFishCreater != null)
            {
                m_BossFishCreater.Tick(dt);
            }

            TSingleton<BoxMgr>.S.Tick(dt);
        }

        /// <summary>
        /// Rolls 1 to 100 against FishRates. The first fish is taken when the roll is below rate0
        /// minus skillRate; a later fish i when the roll is above the sum of the rates before it
        /// and at most that sum plus rate[i], where the second fish's window starts at rate0 minus
        /// skillRate. If nothing matches, index 0 is used. Example: rates 60, 30 and 10 with skill
        /// 0: a roll of 30 gives fish 0, 70 fish 1 and 95 fish 2; with skill 20 a roll of 50 gives
        /// fish 1.
        /// </summary>
        public int RandomFishId(int skillRate)
        {
            if (m_MapData == null)
            {
                Log.e("map data not ready");
                return -1;
            }
            int rate = RandomHelper.Range(1, 101);
            int length = 0;
            int sum = 0;

            for (int i = 0; i < m_MapData.FishRates.Count; i++)
            {
                if (i == 0)
                {
                    if (rate < m_MapData.FishRates[0] - skillRate)
                    {
                        length = i;
                        break;
                    }

                }
                else
                {
                    if (rate > sum - (i == 1 ? skillRate : 0) && rate <= m_MapData.FishRates[i] + sum)
                    {
                        length = i;
                        break;
                    }
                }
                sum += m_MapData.FishRates[i];
            }


            // length stays 0 when nothing matches. Example: with rates 60, 30 and 10, skill 0 and
            // a roll of 60, the check 60 < 60 fails, then 60 > 60 and 60 > 90 fail, so index 0 is
            // used. FishIDs must have at least as many entries as FishRates.
            return m_MapData.FishIDs[length];
        }

        /// <summary>
        /// Loads the map row if it isn't loaded yet and returns the last id in FishIDs.
        /// </summary>
        public int GetMostValuableFishId()
        {
            if (m_MapData == null)
            {
                m_MapData = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel);
            }

            return m_MapData.FishIDs[m_MapData.FishIDs.Count -1];
        }

        #region 金鱼游吧
        /// <summary>
        /// -1 means golden time is off; any other value is the running timer's id.
        /// </summary>
        private int m_GoldenTimer = -1;

        /// <summary>
        /// Entering golden time again cancels the running timer and schedules a fresh
        /// GOLDEN_BONUS_TIME period, so the duration restarts rather than adding up.
        /// </summary>
        public void EnterGoldenTime()
        {
            if(m_GoldenTimer > 0)
            {
                Timer.S.Cancel(m_GoldenTimer);
            }

            TSingleton<EventSystem>.S.Send(EventID.OnGoldTimeStart);

            m_GoldenTimer = Timer.S.Post2Scale(OnGoldenTimeOver, TDConstTable.QueryInt(ConstType.GOLDEN_BONUS_TIME, 0));

            TMonoSingleton<EffectControl>.S.ChangeWaterColor(TSingleton<ColorModule>.S.GetEffectColorByIndex(0), 0.5f);
        }

        /// <summary>
        /// Resetting the timer to -1 stops the fish id swap. The water colour goes back to the
        /// current level's map colour over 0.5 s.
        /// </summary>
        private void OnGoldenTimeOver(int count)
        {
            Timer.S.Cancel(m_GoldenTimer);
            m_GoldenTimer = -1;
            TMonoSingleton<EffectControl>.S.ChangeWaterColor(DataClassHandler<GameData>.data.nowLevel, 0.5f);
            TSingleton<EventSystem>.S.Send(EventID.OnGoldTimeOver);
        }
        #endregion
        #endregion
    }

}
