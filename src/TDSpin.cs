/*
 * Loads the Spin table and turns each row's rate into a cumulative weight band, which is used to
 * pick a reward index from a random number. Parse resets the bands, then calls ReadRow, OnAddRow
 * and Reset for each row; Reset splits award into a reward id and count. Only for rows that
 * OnAddRow kept does Parse then call CompleteRowAdd, which adds to rates and sumRate. The bands
 * are added in the same order as m_DataList, so the index that CalcReward returns is a position in
 * dataList.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
    public static class TDSpinTable
    {
        /// <summary>
        /// rates[i] is the sum of rate over the kept rows 0 through i. Example: rates of 10, 20 and
        /// 30 give [10, 30, 60].
        /// </summary>
        static List<int> rates = new List<int>();
        //累计概率
        static int sumRate = 0;
        static Ixberex.TDTableMetaData m_MetaData = new Ixberex.TDTableMetaData(Parse, "Spin");
        static Dictionary<int, TDSpin> m_DataCache = new Dictionary<int, TDSpin>();
        static List<TDSpin> m_DataList = new List<TDSpin>();
        /// <summary>
        /// Equals the last entry of rates, or 0 when there are no rows; it is the exclusive upper
        /// end of the range that CalcReward maps to bands.
        /// </summary>
        public static int SumRate()
        {
            return sumRate;
        }

        /// <summary>
        /// Runs for every row that OnAddRow kept; a row whose id was rejected as a duplicate adds
        /// no weight.
        /// </summary>
        static void CompleteRowAdd(TDSpin tdData)
        {
            // The first band has no earlier total to add to.
            if (rates.Count == 0)
            {
                rates.Add(tdData.rate);
            }
            else
            {
                rates.Add(rates[rates.Count - 1] + tdData.rate);
            }
            sumRate += tdData.rate;
        }
        /// <summary>
        /// 概率计算
        /// </summary>
        /// <param name="num">随机数</param>
        /// <returns></returns>
        public static int CalcReward(int num)
        {
            // Finds the band i with rates[i-1] <= num < rates[i], where band 0 starts at 0. With
            // [10, 30, 60], num 9 gives 0 and num 25 gives 1. A row with rate 0 gets an empty band
            // and is never picked.
            for (int i = 0; i < rates.Count; i++)
            {
                if (i == 0)
                {
                    if (num < rates[i])
                    {
                        return i;
                    }
                }
                else
                {
                    if (num >= rates[i - 1] && num < rates[i])
                    {
                        return i;
                    }
                }
            }
            // A num at or above SumRate(), or an empty table, falls through to index 0, the same
            // result as the first band; a negative num also returns 0 through the first check.
            return 0;
        }
        public static Ixberex.TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        /// <summary>
        /// Parse the specified fileData.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            // rates and sumRate must be reset along with the table because CompleteRowAdd only
            // adds to them; without this, a Reload would stack new bands on top of the old ones.
            rates.Clear();
            sumRate = 0;

            Ixberex.DataStreamReader dataR = new Ixberex.DataStreamReader(fileData);

            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDSpin.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                //解析行数据
                TDSpin memberInstance = new TDSpin();
                // Each row gets a fresh instance, so missing fields stay 0 or null.
                memberInstance.ReadRow(dataR, filedIndex);

                //把这一行加入
                OnAddRow(memberInstance);

                //添加行后数据的补齐
                memberInstance.Reset();
                // OnAddRow stores the first row for each id, so this lookup always finds an entry,
                // and it matches only when this instance was the one kept. Skipping rejected
                // duplicates keeps rates aligned with m_DataList.
                if (m_DataCache[memberInstance.id] == memberInstance)
                    CompleteRowAdd(memberInstance);
            }
            Ixberex.Log.i(string.Format("Parse Success TDSpin"));
        }
        /// <summary>
        /// The first row with a given id wins; a later duplicate is logged and kept out of both
        /// m_DataCache and m_DataList.
        /// </summary>
        static void OnAddRow(TDSpin memberInstance)
        {
            int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Ixberex.Log.e(string.Format("Invaild,  TDSpinTable Id already exists {0}", key));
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
        public static List<TDSpin> dataList
        {
            get { return m_DataList; }
        }
        /// <summary>
        /// For a missing id this logs a warning and returns null.
        /// </summary>
        public static TDSpin GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Ixberex.Log.w(string.Format("Can't find key {0} in TDSpin", key));
            return null;
        }
    };

    /// <summary>
    /// 对应文件Bin/Table/Spin.txt
    /// </summary>
    public partial class TDSpin
    {
        //转盘奖励类
        private SignReward signReward;
        public SignReward SignReward
        {
            get { return signReward; }
        }

        /// <summary>
        /// Splits award on ":" into integers, so "3:100" gives rewardId 3 and rewardNum 100. The
        /// string must yield at least two values or indexing the list throws, and any extra values
        /// are ignored. Reset runs this for every parsed row, including a rejected duplicate.
        /// </summary>
        void ExtractReward()
        {
            signReward = new SignReward();

            List<int> awardList = Ixberex.Helper.String2ListInt(award, ":");
            signReward.rewardIcon = rewardIcon;
            signReward.rewardId = awardList[0];
            signReward.rewardNum = awardList[1];
        }

        #region 所有字段
        EInt m_Id = 0;
        string m_Color = null;
        string m_Effect = null;
        //奖励 RewardId:Num
        string m_Award = null;
        //奖励概率
        EInt m_Rate = 0;
        //奖励的Icon
        string m_RewardIcon = null;
        #endregion

        public TDSpin()
        {
        }
        
        /// <summary>
        /// 重置（行读取后执行）
        /// </summary>
        public void Reset()
        {
            ExtractReward();
        }

        #region 字段访问

        public int id
        {
            get { return m_Id; }
        }
        //标记奖励在转盘上的位置ID，从1开始
        public string color
        {
            get { return m_Color; }
        }
        //特效动画
        public string effect
        {
            get { return m_Effect; }
        }
        //奖励 RewardId:Num
        public string award
        {
            get { return m_Award; }
        }
        //奖励概率
        public int rate
        {
            get { return m_Rate; }
        }
        //奖励的Icon
        public string rewardIcon
        {
            get { return m_RewardIcon; }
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
                    //标记奖励在转盘上的位置ID，从1开始
                    case (int)EFields.Color:
                        m_Color = dataR.ReadString();
                        break;
                    //特效动画
                    case (int)EFields.Effect:
                        m_Effect = dataR.ReadString();
                        break;
                    //奖励 RewardId:Num
                    case (int)EFields.Award:
                        m_Award = dataR.ReadString();
                        break;
                    //奖励概率
                    case (int)EFields.Rate:
                        m_Rate = dataR.ReadInt();
                        break;
                    //奖励的Icon
                    case (int)EFields.RewardIcon:
                        m_RewardIcon = dataR.ReadString();
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Maps all six header names to their EFields values for GetFieldIndex in Parse.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dicRet = new Dictionary<string, int>(6);
            dicRet.Add("Id", (int)EFields.Id);
            dicRet.Add("Color", (int)EFields.Color);
            dicRet.Add("Effect", (int)EFields.Effect);
            dicRet.Add("Award", (int)EFields.Award);
            dicRet.Add("Rate", (int)EFields.Rate);
            dicRet.Add("RewardIcon", (int)EFields.RewardIcon);
            return dicRet;
        }
        #endregion
    };
};
