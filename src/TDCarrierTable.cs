/*
 * Static lookup table of TDCarrier rows keyed by id. Parse empties both collections, maps columns
 * through TDCarrier.GetFieldHeadIndex, and reads and stores each row in file order. Reload simply
 * runs Parse again, so earlier contents are discarded.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public static class TDCarrierTable
    {
        static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Carrier");
        static DTableOnParse m_OnParse;
        static Dictionary<int, TDCarrier> m_DataCache = new Dictionary<int, TDCarrier>();
        static List<TDCarrier> m_DataList = new List<TDCarrier>();

        static void CompleteRowAdd(TDCarrier tdData)
        {
        }

        public static TDTableMetaData metaData { get { return m_MetaData; } }

        public static void Parse(byte[] fileData)
        {
            // Clearing first makes each Parse a full replacement. Callers holding dataList see the
            // same List object emptied and refilled.
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] filedIndex = dataR.GetFieldIndex(TDCarrier.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDCarrier db = new TDCarrier();
                db.ReadRow(dataR, filedIndex);
                OnAddRow(db);
                db.Reset();
                CompleteRowAdd(db);
            }
            Log.i(string.Format("Parse Success TDCarrier"));
        }

        static void OnAddRow(TDCarrier memberInstance)
        {
            int id = memberInstance.id;
            // For a duplicate id the first row is kept, and later ones are only logged as errors.
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDCarrierTable Id already exists {0}", id));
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

        public static List<TDCarrier> dataList { get { return m_DataList; } }

        public static TDCarrier GetData(int key)
        {
            // A missing key yields null with a warning rather than an exception.
            if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
            }
            Log.w(string.Format("Can't find key {0} in TDCarrier", key));
            return null;
        }
    }
}
