/*
 * Loads the Sign table into TDSign rows that are keyed by id and kept in file order. It uses the
 * same Parse, OnAddRow and lookup steps as the other table classes and builds no derived data.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
    public static class TDSignTable
    {
        /// <summary>
        /// Pairs Parse with the table name "Sign"; metaData exposes this pair.
        /// </summary>
        static Ixberex.TDTableMetaData m_MetaData = new Ixberex.TDTableMetaData(Parse, "Sign");
        static Dictionary<int, TDSign> m_DataCache = new Dictionary<int, TDSign>();
        static List<TDSign> m_DataList = new List<TDSign>();

        static void CompleteRowAdd(TDSign tdData)
        {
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
            // Clearing first makes Reload replace the rows rather than add to them.
            m_DataCache.Clear();
            m_DataList.Clear();

            Ixberex.DataStreamReader dataR = new Ixberex.DataStreamReader(fileData);

            int rowCount = dataR.GetRowCount();
            // The header map from TDSign.GetFieldHeadIndex turns each column position into a field
            // number for ReadRow.
            int[] filedIndex = dataR.GetFieldIndex(TDSign.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                //解析行数据
                TDSign memberInstance = new TDSign();
                // Each row gets a fresh instance, so fields that are missing from the file keep
                // their defaults.
                memberInstance.ReadRow(dataR, filedIndex);

                //把这一行加入
                OnAddRow(memberInstance);

                //添加行后数据的补齐
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Ixberex.Log.i(string.Format("Parse Success TDSign"));
        }
        /// <summary>
        /// The first row with a given id wins; a later duplicate is logged and stored in neither
        /// collection.
        /// </summary>
        static void OnAddRow(TDSign memberInstance)
        {
            int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Ixberex.Log.e(string.Format("Invaild,  TDSignTable Id already exists {0}", key));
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
        public static List<TDSign> dataList
        {
            get { return m_DataList; }
        }
        /// <summary>
        /// For a missing id this logs a warning and returns null.
        /// </summary>
        public static TDSign GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Ixberex.Log.w(string.Format("Can't find key {0} in TDSign", key));
            return null;
        }
    };
}
