/*
 * Loads the crew table into a static id dictionary and a list kept in file order. Parse clears
 * both, then for each row it reads the row, registers it by id, runs Reset to parse the derived
 * fields, and calls the empty CompleteRowAdd hook. A row with a duplicate id is logged and kept
 * out of both collections, but Reset still runs on it. GetData logs a warning and returns null for
 * an unknown id.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
	public static class TDCrewTable
	{
	    private static void CompleteRowAdd(TDCrew tdData)
	    {
	    }

        /// <summary>
        /// Pairs Parse with the table name "Crew".
        /// </summary>
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Crew");
        public static TDTableMetaData metaData
        {
            get
            {
                return m_MetaData;
            }
        }

        private static Dictionary<int, TDCrew> m_DataCache = new Dictionary<int, TDCrew>();
        private static List<TDCrew> m_DataList = new List<TDCrew>();
		public static void Parse(byte [] fileData)
		{
			// Clearing first means a reload replaces the rows instead of adding duplicate-id
			// errors for each one.
			m_DataCache.Clear();
            m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
				
			int rowCount = dataR.GetRowCount();
			int [] filedIndex = dataR.GetFieldIndex(TDCrew.GetFieldHeadIndex());
			for (int i=0; i<rowCount; ++i)
			{
				TDCrew memberInstance = new TDCrew();
				
				memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
			}

			Log.i (string.Format("Parse Success TDCrew"));
		}
        /// <summary>
        /// The first row seen for an id wins; later rows with that id are logged and dropped.
        /// </summary>
        private static void OnAddRow(TDCrew memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDCrewTable Id already exists {0}", id));
                return;
            }

            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }
		public static void Reload(byte[] fileData)
		{
            Parse(fileData);
		}
		/// <summary>
		/// Equal to dataList.Count, because OnAddRow only ever adds to both collections together.
		/// </summary>
		public static int count
		{
			get
            {
                return m_DataCache.Count;
            }
		}
        public static List<TDCrew> dataList
        {
			get
            {
				return m_DataList;
			}
        }
		public static TDCrew GetData(int key)
        {
			if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
			}
			Log.w (string.Format("Can't find key {0} in TDCrew", key));
			return null;
        }
    }
}
