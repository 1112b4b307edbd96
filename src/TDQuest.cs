/*
 * Loads the quest table into rows that are keyed by id and kept in file order, and sorts them into
 * repeat quests and main quests. Parse follows the same row steps as the other tables: ReadRow,
 * OnAddRow, then Reset, which is empty for quests. InitQuest splits the parsed rows by the sign of
 * tag, so it must run after Parse and again after each Reload. Before it runs, the two
 * dictionaries are null, and GetRepeatQuest, GetMainQuest and GetCurMainQuest throw
 * NullReferenceException.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
    public static class TDQuestTable
    {
        /// <summary>
        /// Quests with a negative tag, keyed by id; null until InitQuest runs.
        /// </summary>
        private static Dictionary<int, TDQuest> m_RepeatQuestDict;
        public static Dictionary<int, TDQuest> RepeatQuestDict
        {
            get { return m_RepeatQuestDict; }
        }
        /// <summary>
        /// Quests with a tag of 0 or above, keyed by id; null until InitQuest runs.
        /// </summary>
        private static Dictionary<int, TDQuest> m_MainQuestDict;
        public static Dictionary<int, TDQuest> MainQuestDict
        {
            get { return m_MainQuestDict; }
        }

        static void CompleteRowAdd(TDQuest tdData)
        {
        }

        /// <summary>
        /// Builds both dictionaries afresh on each call. Example: rows with tags -1, 0 and 2 put
        /// the first row in RepeatQuestDict and the other two in MainQuestDict. A repeated id keeps
        /// its first row and skips the rest.
        /// </summary>
        public static void InitQuest()
        {
            m_MainQuestDict = new Dictionary<int, TDQuest>();
            m_RepeatQuestDict = new Dictionary<int, TDQuest>();

            m_DataList.ForEach(p =>
            {
                if (p.tag < 0)
                {
                    if (RepeatQuestDict.ContainsKey(p.id)) return;
                    m_RepeatQuestDict.Add(p.id, p);
                }
                else
                {
                    if (MainQuestDict.ContainsKey(p.id)) return;
                    m_MainQuestDict.Add(p.id, p);
                }
            });
        }
        /// <summary>
        /// Unlike GetData, a missing id returns null without logging anything.
        /// </summary>
        public static TDQuest GetRepeatQuest(int id)
        {
 	        return m_RepeatQuestDict.ContainsKey(id) ? m_RepeatQuestDict[id] : null;
        }
        public static TDQuest GetMainQuest(int id)
        {
            return m_MainQuestDict.ContainsKey(id) ? m_MainQuestDict[id] : null;
        }
        /// <summary>
        /// The argument is compared with tag, not with the quest id. This is a linear scan that
        /// returns the first main quest whose tag equals it, in dictionary enumeration order, which
        /// is not guaranteed to be file order. A negative value always returns null, because main
        /// quests have a tag of 0 or above.
        /// </summary>
        public static TDQuest GetCurMainQuest(int id)
        {
            foreach (var item in m_MainQuestDict.Keys)
            {
                if (m_MainQuestDict[item].tag == id)
                {
                    return m_MainQuestDict[item];
                }
            }
            return null;
        }

        /// <summary>
        /// Pairs Parse with the table name "quest"; metaData exposes this pair.
        /// </summary>
        static Ixberex.TDTableMetaData m_MetaData = new Ixberex.TDTableMetaData(Parse, "quest");
        static Dictionary<int, TDQuest> m_DataCache = new Dictionary<int, TDQuest>();
        static List<TDQuest> m_DataList = new List<TDQuest>();
        public static Ixberex.TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        /// <summary>
        /// Parse the specified fileData.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            // Clearing first makes Reload replace the table; the repeat and main dictionaries are
            // not rebuilt here and keep the old rows until InitQuest runs again.
            m_DataCache.Clear();
            m_DataList.Clear();

            Ixberex.DataStreamReader dataR = new Ixberex.DataStreamReader(fileData);

            int rowCount = dataR.GetRowCount();
            // filedIndex[column] is the EFields value for that column, found by its header name,
            // and ReadRow switches on it.
            int[] filedIndex = dataR.GetFieldIndex(TDQuest.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                //解析行数据
                TDQuest memberInstance = new TDQuest();
                // Each row gets a fresh instance, so missing fields stay 0 or null.
                memberInstance.ReadRow(dataR, filedIndex);

                //把这一行加入
                OnAddRow(memberInstance);

                //添加行后数据的补齐
                memberInstance.Reset();
                // Runs for every parsed row, even one that OnAddRow rejected, and does nothing in
                // this table.
                CompleteRowAdd(memberInstance);
            }
            Ixberex.Log.i(string.Format("Parse Success TDQuest"));
        }
        /// <summary>
        /// The first row with a given id wins; a later duplicate is logged as an error and kept out
        /// of both m_DataCache and m_DataList.
        /// </summary>
        static void OnAddRow(TDQuest memberInstance)
        {
            int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Ixberex.Log.e(string.Format("Invaild,  TDQuestTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }
        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }
        public static int count
        {
            get { return m_DataCache.Count; }
        }
        /// <summary>
        /// Returns the live list in file order; InitQuest reads it, so changes made through it show
        /// up on the next InitQuest.
        /// </summary>
        public static List<TDQuest> dataList
        {
            get { return m_DataList; }
        }
        /// <summary>
        /// For an unknown id this logs a warning and returns null.
        /// </summary>
        public static TDQuest GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Ixberex.Log.w(string.Format("Can't find key {0} in TDQuest", key));
            return null;
        }
    };

    /// <summary>
    /// 对应文件Bin/Table/quest.txt
    /// </summary>
    public partial class TDQuest
    {
        #region 所有字段
        EInt m_Id = 0;
        //奖励类型Tag
        EInt m_Tag = 0;
        //标题
        string m_Title = null;
        //描述
        string m_Desc = null;
        //对应事件ID
        string m_Handler = null;
        //备用
        EInt m_NeedNew = 0;
        //任务目标参数 对应事件Action参数 多任务；隔开
        string m_QuestGoal = null;
        //奖励类型 1：金币 2：砖石
        string m_RewardType = null;
        //奖励数量
        string m_RewardValue = null;
        #endregion

        public TDQuest()
        {
        }
        /// <summary>
        /// 重置（行读取后执行）
        /// </summary>
        public void Reset()
        {
        }

        #region 字段访问

        public int id
        {
            get { return m_Id; }
        }
        //奖励类型Tag
        public int tag
        {
            get { return m_Tag; }
        }
        //标题
        public string title
        {
            get { return m_Title; }
        }
        //描述
        public string desc
        {
            get { return m_Desc; }
        }
        //对应事件ID
        public string handler
        {
            get { return m_Handler; }
        }
        //备用
        public int needNew
        {
            get { return m_NeedNew; }
        }
        //任务目标参数 对应事件Action参数 多任务；隔开
        public string questGoal
        {
            get { return m_QuestGoal; }
        }
        //奖励类型 1：金币 2：砖石
        public string rewardType
        {
            get { return m_RewardType; }
        }
        //奖励数量
        public string rewardValue
        {
            get { return m_RewardValue; }
        }
        #endregion

        #region 读取行

        /// <summary>
        /// 从一行读数据
        /// </summary>
        public void ReadRow(Ixberex.DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            // Reads columns until MoreFieldOnRow returns -1; its result is the column position
            // used to index filedIndex.
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                // A field number with no case below sets nothing.
                switch (filedIndex[fieldIndex])
                {
                    case (int)EFields.Id:
                        m_Id = dataR.ReadInt();
                        break;
                    //奖励类型Tag
                    case (int)EFields.Tag:
                        m_Tag = dataR.ReadInt();
                        break;
                    //标题
                    case (int)EFields.Title:
                        m_Title = dataR.ReadString();
                        break;
                    //描述
                    case (int)EFields.Desc:
                        m_Desc = dataR.ReadString();
                        break;
                    //对应事件ID
                    case (int)EFields.Handler:
                        m_Handler = dataR.ReadString();
                        break;
                    //备用
                    case (int)EFields.NeedNew:
                        m_NeedNew = dataR.ReadInt();
                        break;
                    //任务目标参数 对应事件Action参数 多任务；隔开
                    case (int)EFields.QuestGoal:
                        m_QuestGoal = dataR.ReadString();
                        break;
                    //奖励类型 1：金币 2：砖石
                    case (int)EFields.RewardType:
                        m_RewardType = dataR.ReadString();
                        break;
                    //奖励数量
                    case (int)EFields.RewardValue:
                        m_RewardValue = dataR.ReadString();
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Maps all nine header names to their EFields values for GetFieldIndex in Parse.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dicRet = new Dictionary<string, int>(9);
            dicRet.Add("Id", (int)EFields.Id);
            dicRet.Add("Tag", (int)EFields.Tag);
            dicRet.Add("Title", (int)EFields.Title);
            dicRet.Add("Desc", (int)EFields.Desc);
            dicRet.Add("Handler", (int)EFields.Handler);
            dicRet.Add("NeedNew", (int)EFields.NeedNew);
            dicRet.Add("QuestGoal", (int)EFields.QuestGoal);
            dicRet.Add("RewardType", (int)EFields.RewardType);
            dicRet.Add("RewardValue", (int)EFields.RewardValue);
            return dicRet;
        }
        #endregion
    };
};
