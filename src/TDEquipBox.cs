/*
 * Loads the EquipBox table from a binary data stream into rows that are keyed by id and kept in
 * file order, then derives running weight totals from them. Parse builds a reader and maps header
 * names to field numbers through GetFieldHeadIndex. For each row it calls ReadRow, OnAddRow and
 * then Reset, which turns the row's "#"-separated award weights into cumulative values. InitRank
 * reads the parsed list to build cumulative box weights, so it has to run after Parse and again
 * after each Reload; otherwise BoxRanks stays null or holds old totals.
 */
using System;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public static class TDEquipBoxTable
    {
        /// <summary>
        /// Maps a row's position in m_DataList, not its id, to the sum of boxRate over that row and
        /// every earlier row; null until InitRank runs.
        /// </summary>
        private static Dictionary<int, int> m_BoxRanks;

        public static Dictionary<int, int> BoxRanks
        {
            get { return m_BoxRanks; }
        }

        static void CompleteRowAdd(TDEquipBox tdData)
        {
        }

        /// <summary>
        /// Rebuilds the totals from scratch each call: for index i it adds the boxRate of rows i
        /// down to 0. Example: boxRate 10, 20, 30 gives {0: 10, 1: 30, 2: 60}. The inner loop
        /// re-adds from the start for every index, so the cost grows with the square of the row
        /// count.
        /// </summary>
        public static void InitRank()
        {
            m_BoxRanks = new Dictionary<int, int>();
            for (int i = 0; i < m_DataList.Count; i++)
            {
                int sumRank = 0;
                for (int j = i; j >= 0; j--)
                {
                    sumRank += m_DataList[j].boxRate;
                }

                m_BoxRanks.Add(i, sumRank);
            }
        }

        /// <summary>
        /// Pairs Parse with the table name "EquipBox"; metaData exposes this pair.
        /// </summary>
        static Ixberex.TDTableMetaData m_MetaData = new Ixberex.TDTableMetaData(Parse, "EquipBox");
        static Dictionary<int, TDEquipBox> m_DataCache = new Dictionary<int, TDEquipBox>();
        static List<TDEquipBox> m_DataList = new List<TDEquipBox>();
        public static Ixberex.TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        /// <summary>
        /// Parse the specified fileData.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            // Both collections are cleared first so that Reload replaces the table instead of
            // appending to it; BoxRanks is not rebuilt here.
            m_DataCache.Clear();
            m_DataList.Clear();

            Ixberex.DataStreamReader dataR = new Ixberex.DataStreamReader(fileData);

            int rowCount = dataR.GetRowCount();
            // filedIndex[column] gives the EFields value for that column, found by its header
            // name, and ReadRow switches on it.
            int[] filedIndex = dataR.GetFieldIndex(TDEquipBox.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                //解析行数据
                TDEquipBox memberInstance = new TDEquipBox();
                // Each row gets a fresh instance, so fields that are missing from the file keep
                // their defaults of 0 or null.
                memberInstance.ReadRow(dataR, filedIndex);

                //把这一行加入
                OnAddRow(memberInstance);

                //添加行后数据的补齐
                memberInstance.Reset();
                // Runs for every parsed row, including one that OnAddRow rejected, and does
                // nothing in this table.
                CompleteRowAdd(memberInstance);
            }
            Ixberex.Log.i(string.Format("Parse Success TDEquipBox"));
        }
        /// <summary>
        /// The first row with a given id wins: a later duplicate is logged as an error and left out
        /// of both m_DataCache and m_DataList, so the two always hold the same rows.
        /// </summary>
        static void OnAddRow(TDEquipBox memberInstance)
        {
            int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Ixberex.Log.e(string.Format("Invaild,  TDEquipBoxTable Id already exists {0}", key));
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
        /// Returns the live list in file order; changes made through it alter the table itself.
        /// </summary>
        public static List<TDEquipBox> dataList
        {
            get { return m_DataList; }
        }
        /// <summary>
        /// For an unknown id this logs a warning and returns null, so callers must check for null.
        /// </summary>
        public static TDEquipBox GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Ixberex.Log.w(string.Format("Can't find key {0} in TDEquipBox", key));
            return null;
        }
    };

    /// <summary>
    /// 对应文件Bin/Table/EquipBox.txt
    /// </summary>
    public partial class TDEquipBox
    {
        /// <summary>
        /// Cumulative award weights, one for each "#"-separated entry of awardRate; null when
        /// awardRate is empty.
        /// </summary>
        private List<float> m_AwardRates;
        /// <summary>
        /// Total of all award weights; stays 0 when awardRate is empty.
        /// </summary>
        private float m_SumRate;

        public List<float> AwardRates
        {
            get { return m_AwardRates; }
        }

        public float SumRate
        {
            get { return m_SumRate; }
        }

        #region 所有字段
        EInt m_Id = 0;
        //解锁时间(s)
        EInt m_UnlockTime = 0;
        //钻石解锁
        EInt m_UnlockDiamond = 0;
        EInt m_Price = 0;
        //箱子权重
        EInt m_BoxRate = 0;
        EInt m_BoxNum = 0;
        //每个武器的权重
        string m_AwardRate = null;
        string m_Icon = null;
        //鱼的影子
        string m_FishShadow = null;
        //打开箱子动画
        string m_FishAnimation = null;
        #endregion

        public TDEquipBox()
        {
        }
        /// <summary>
        /// 重置（行读取后执行）
        /// </summary>
        public void Reset()
        {
            ExtractRates();
        }

        /// <summary>
        /// Example: awardRate "1#2#3" gives AwardRates [1, 3, 6] and SumRate 6. The inner loop adds
        /// every earlier weight back in to build each running total.
        /// </summary>
        void ExtractRates()
        {
            if (String.IsNullOrEmpty(awardRate))
            {
                return;
            }
            List<float> temRate = Ixberex.Helper.String2ListFloat(awardRate, "#");
            m_AwardRates = new List<float>();

            m_SumRate = 0;
            for (int i = 0; i < temRate.Count; i++)
            {
               
                float rate = temRate[i];
                m_SumRate += rate;
                for (int j = i - 1; j >= 0; j--)
                {
                    rate += temRate[j];
                }

                m_AwardRates.Add(rate);

            }
        }

        #region 字段访问

        public int id
        {
            get { return m_Id; }
        }
        //解锁时间(s)
        public int unlockTime
        {
            get { return m_UnlockTime; }
        }
        //钻石解锁
        public int unlockDiamond
        {
            get { return m_UnlockDiamond; }
        }
        public int price
        {
            get { return m_Price; }
        }
        //箱子权重
        public int boxRate
        {
            get { return m_BoxRate; }
        }
        public int boxNum
        {
            get { return m_BoxNum; }
        }
        //每个武器的权重
        public string awardRate
        {
            get { return m_AwardRate; }
        }
        public string icon
        {
            get { return m_Icon; }
        }
        //鱼的影子
        public string fishShadow
        {
            get { return m_FishShadow; }
        }
        //打开箱子动画
        public string fishAnimation
        {
            get { return m_FishAnimation; }
        }
        #endregion

        #region 读取行

        /// <summary>
        /// 从一行读数据
        /// </summary>
        public void ReadRow(Ixberex.DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            // Reads the row's columns until MoreFieldOnRow returns -1; the value it returns is the
            // column position used to index filedIndex.
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                // A field number with no case below sets nothing.
                switch (filedIndex[fieldIndex])
                {
                    case (int)EFields.Id:
                        m_Id = dataR.ReadInt();
                        break;
                    //解锁时间(s)
                    case (int)EFields.UnlockTime:
                        m_UnlockTime = dataR.ReadInt();
                        break;
                    //钻石解锁
                    case (int)EFields.UnlockDiamond:
                        m_UnlockDiamond = dataR.ReadInt();
                        break;
                    case (int)EFields.Price:
                        m_Price = dataR.ReadInt();
                        break;
                    //箱子权重
                    case (int)EFields.BoxRate:
                        m_BoxRate = dataR.ReadInt();
                        break;
                    case (int)EFields.BoxNum:
                        m_BoxNum = dataR.ReadInt();
                        break;
                    //每个武器的权重
                    case (int)EFields.AwardRate:
                        m_AwardRate = dataR.ReadString();
                        break;
                    case (int)EFields.Icon:
                        m_Icon = dataR.ReadString();
                        break;
                    //鱼的影子
                    case (int)EFields.FishShadow:
                        m_FishShadow = dataR.ReadString();
                        break;
                    //打开箱子动画
                    case (int)EFields.FishAnimation:
                        m_FishAnimation = dataR.ReadString();
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Maps each of the ten column header names to its EFields value; Parse passes it to
        /// GetFieldIndex to build filedIndex.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dicRet = new Dictionary<string, int>(10);
            dicRet.Add("Id", (int)EFields.Id);
            dicRet.Add("UnlockTime", (int)EFields.UnlockTime);
            dicRet.Add("UnlockDiamond", (int)EFields.UnlockDiamond);
            dicRet.Add("Price", (int)EFields.Price);
            dicRet.Add("BoxRate", (int)EFields.BoxRate);
            dicRet.Add("BoxNum", (int)EFields.BoxNum);
            dicRet.Add("AwardRate", (int)EFields.AwardRate);
            dicRet.Add("Icon", (int)EFields.Icon);
            dicRet.Add("FishShadow", (int)EFields.FishShadow);
            dicRet.Add("FishAnimation", (int)EFields.FishAnimation);
            return dicRet;
        }
        #endregion
    };
};
