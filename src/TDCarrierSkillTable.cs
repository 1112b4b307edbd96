/*
 * Static lookup table of TDCarrierSkill rows keyed by id. Parse clears the cache and the list,
 * builds the column map from TDCarrierSkill.GetFieldHeadIndex, and then reads each row, adds it
 * and calls Reset to derive its prices. GetData and dataList read the result. The metadata object
 * is given Parse together with the name CarrierSkill.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public static class TDCarrierSkillTable
    {
        static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "CarrierSkill");
        static DTableOnParse m_OnParse;
        static Dictionary<int, TDCarrierSkill> m_DataCache = new Dictionary<int, TDCarrierSkill>();
        static List<TDCarrierSkill> m_DataList = new List<TDCarrierSkill>();

        static void CompleteRowAdd(TDCarrierSkill tdData)
        {
        }

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDCarrierSkill.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDCarrierSkill db = new TDCarrierSkill();
                db.ReadRow(dataR, filedIndex);
                // Reset still runs for a row that OnAddRow dropped as a duplicate, so that row is
                // fully parsed but never stored.
                OnAddRow(db);
                db.Reset();
                CompleteRowAdd(db);
            }
            Log.i(string.Format("Parse Success TDCarrierSkill"));
        }

        /// <summary>
        /// The first row with a given id is kept. Later duplicates are logged as errors and left
        /// out of both the dictionary and the list, so count and dataList stay in agreement.
        /// </summary>
        static void OnAddRow(TDCarrierSkill memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDCarrierSkillTable Id already exists {0}", id));
            }
            else
            {
                m_DataCache.Add(id, memberInstance);
                m_DataList.Add(memberInstance);
            }
        }
        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }

        public static int count { get { return m_DataCache.Count; } }

        public static List<TDCarrierSkill> dataList { get { return m_DataList; } }

        /// <summary>
        /// Returns null after a warning when the key is absent, so callers must check the result.
        /// </summary>
        public static TDCarrierSkill GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDCarrierSkill", key));
            return null;
        }
    }
}
