/*
 * Root of the save: currency, timestamps, the spin bonus, the map level and the nested data for
 * equipment, core, tasks, boxes, crew and fish. Coins and gems are held in memory as BigInteger
 * and copied into strCoins and strGems. The numbers are rebuilt from those strings when first
 * read. InitWithEmptyData builds a fresh save, and OnDataLoadFinish attaches PlayerInfoMgr's
 * shared dirty recorder to each nested object after a load. The three timestamp setters only move
 * their times forward.
 */
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
    public class GameData : IDataClass
    {
        /// <summary>
        /// Only strCoins and strGems are public; these numbers are rebuilt from the strings when
        /// first read.
        /// </summary>
        private BigInteger m_GoldCount;
        private BigInteger m_GemCount;

        public string strCoins;
        public string strGems;

        public string lastPlayTimeString;
        public string lastDailyGiftTimeString;
        public string spinBonusEndTimeString;//老虎机加倍时间结束时间戳
        public EInt spinBonusRate;

        public EquipData equipData;
        public CoreData coreData;
        public TaskData taskData;
        public BoxData boxData;
        public CrewData crewData;
        public FishData fishData;

        public int nowLevel;

        /// <summary>
        /// The loaded save, the same object as DataClassHandler&lt;GameData&gt;.data. Internal, so
        /// that the JSON writer, which writes public members, leaves it out.
        /// </summary>
        internal static GameData data
        {
            get { return DataClassHandler<GameData>.data; }
        }

        public GameData()
        {
            // The root reports changes to PlayerInfoMgr.dataDirtyRecorder from the moment it is
            // constructed.
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            equipData = new EquipData();

            // Coin and gem strings that are already set are kept, so ResetData leaves the currency
            // as it was.
            if (strCoins == "" || strCoins == null)
            {
                strCoins = "0";
            }
            if (strGems == "" || strGems == null)
            {
                strGems = "0";
            }
            lastPlayTimeString = "0";
            lastDailyGiftTimeString = "0";
            spinBonusEndTimeString = "0";
            m_GoldCount = new BigInteger(strCoins);
            m_GemCount = new BigInteger(strGems);
            coreData = new CoreData();
            taskData = new TaskData();
            boxData = new BoxData();
            crewData = new CrewData();
            // A fresh save starts with crew 1; AddCrewById also sends OnGetCrew while data is
            // being set up.
            crewData.AddCrewById(1);
            fishData = new FishData();
            nowLevel = 1;
            spinBonusRate = 1;
            coreData.CheckCoreEffs();
        }

        public override void OnDataLoadFinish()
        {
            // Nested objects need the shared recorder so that their SetDataDirty calls reach the
            // save. Every nested object must exist after a load.
            coreData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            taskData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            boxData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            equipData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            crewData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            fishData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public void ResetData()
        {
            // Dirty flags are cleared on the old nested objects before InitWithEmptyData replaces
            // them.
            coreData.ResetDataDirty();
            taskData.ResetDataDirty();
            boxData.ResetDataDirty();
            equipData.ResetDataDirty();
            crewData.ResetDataDirty();
            fishData.ResetDataDirty();
            InitWithEmptyData();
        }

        #region 货币系统
        public BigInteger GetCoins()
        {
            // Rebuilt from strCoins when not yet set, for example after a load.
            if (m_GoldCount == null)
            {
                m_GoldCount = new BigInteger(strCoins);
            }
            return m_GoldCount;
        }

        public BigInteger GetGems()
        {
            if (m_GemCount == null)
            {
                m_GemCount = new BigInteger(strGems);
            }
            return m_GemCount;
        }

        /// <summary>
        /// Negative counts subtract; the total (read from the saved string after a load) is clamped
        /// at zero and the string copy refreshed for saving.
        /// </summary>
        public void AddGoldCount(BigInteger count)
        {
            m_GoldCount = GetCoins() + count;
            if (m_GoldCount < 0)
            {
                m_GoldCount = 0;
            }
            strCoins = m_GoldCount.ToString();
            SetDataDirty();
        }

        public void AddGemCount(BigInteger count)
        {
            // Same rule as coins: 5 gems plus -8 clamps to 0, and strGems becomes "0".
            m_GemCount = GetGems() + count;
            if (m_GemCount < 0)
            {
                m_GemCount = 0;
            }
            strGems = m_GemCount.ToString();
            SetDataDirty();
        }
        #endregion

        #region 登陆系统
        public void SetLastPlayTime(string time)
        {
            // Both strings are parsed as long, and long.Parse throws on text that is not numeric.
            // "150" replaces "100", but "90" is ignored.
            if (long.Parse(time) > long.Parse(lastPlayTimeString))
            {
                lastPlayTimeString = time;
                SetDataDirty();
            }
        }
        public void SetLastGiftTime(string time)
        {
            if (long.Parse(time) > long.Parse(lastDailyGiftTimeString))
            {
                lastDailyGiftTimeString = time;
                SetDataDirty();
            }
        }

        public void SetSpinBonusEndTime(string time)
        {
            if (long.Parse(time) > long.Parse(spinBonusEndTimeString))
            {
                spinBonusEndTimeString = time;
                SetDataDirty();
            }
        }

        public void SetSpinBonusRate(int rate = 1)
        {
            spinBonusRate = rate;
            SetDataDirty();
        }

        public void AddLevel(bool isNew)
        {
            // nowLevel stops at TDMapTable.count; at that cap nothing changes and no event is
            // sent.
            if(nowLevel>= TDMapTable.count)
            {
                return;
            }

            // With isNew set, the level is not raised, but OnMapLevelUp is still sent.
            if (!isNew)
            {
                nowLevel++;
            }
            TSingleton<EventSystem>.S.Send(EventID.OnMapLevelUp);
        }
        #endregion
    }
}
