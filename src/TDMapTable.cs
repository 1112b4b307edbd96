using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Map table, plus a cost list taken from each row's Unlock column.
    /// </summary>
    public static class TDMapTable
    {
        /// <summary>
        /// CostMap is indexed by row order, not by map id, and Parse clears it with the rows.
        /// </summary>
        static List<BigInteger> CostMap = new List<BigInteger>();
        /// <summary>
        /// Runs for every row that OnAddRow kept, so CostMap follows the data list; an empty Unlock
        /// is passed straight to the constructor.
        /// </summary>
        private static void CompleteRowAdd(TDMap tdData)
        {
            CostMap.Add(new BigInteger(tdData.unlock));
        }
        /// <summary>
        /// 根据 row 读取当前需要花费
        /// </summary>
        public static BigInteger GetCostByIndex(int index)
        {
            return CostMap[index];
        }
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Map");
        public static TDTableMetaData metaData
        {
            get
            {
                return m_MetaData;
            }
        }

        private static Dictionary<int, TDMap> m_DataCache = new Dictionary<int, TDMap>();
        private static List<TDMap> m_DataList = new List<TDMap>();
        /// <summary>
        /// The id cache, the list and the static CostMap are reset here.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            CostMap.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);

            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDMap.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDMap memberInstance = new TDMap();

                memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                if (m_DataCache[memberInstance.id] == memberInstance)
                    CompleteRowAdd(memberInstance);
            }

            Log.i(string.Format("Parse Success TDMap"));
        }
        private static void OnAddRow(TDMap memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDMapTable Id already exists {0}", id));
                return;
            }

            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }
        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }
        public static int count
        {
            get
            {
                return m_DataCache.Count;
            }
        }
        public static List<TDMap> dataList
        {
            get
            {
                return m_DataList;
            }
        }
        public static TDMap GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDMap", key));
            return null;
        }
    }
}
