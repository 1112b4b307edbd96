/*
 * Loads the effect table into a static id dictionary and a list kept in file order. Parse clears
 * both, then for each row it reads the row, registers it by id, and calls the no-op Reset and
 * CompleteRowAdd. Duplicate ids are logged and dropped. GetData returns null, with a warning, for
 * an unknown id.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
	public static class TDEffectTable
	{
	    private static void CompleteRowAdd(TDEffect tdData)
	    {
	    }

        /// <summary>
        /// Pairs Parse with the table name "Effect".
        /// </summary>
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Effect");
        public static TDTableMetaData metaData
        {
            get
            {
                return m_MetaData;
            }
        }

        private static Dictionary<int, TDEffect> m_DataCache = new Dictionary<int, TDEffect>();
        private static List<TDEffect> m_DataList = new List<TDEffect>();
		/// <summary>
		/// Both collections are cleared first, so a reload replaces the rows.
		/// </summary>
		public static void Parse(byte [] fileData)
		{
			m_DataCache.Clear();
            m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
				
			int rowCount = dataR.GetRowCount();
			int [] filedIndex = dataR.GetFieldIndex(TDEffect.GetFieldHeadIndex());
			for (int i=0; i<rowCount; ++i)
			{
				TDEffect memberInstance = new TDEffect();
				
				memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
			}

			Log.i (string.Format("Parse Success TDEffect"));
		}
        /// <summary>
        /// The first row for an id is kept; a later one is logged as an error and left out of both
        /// collections.
        /// </summary>
        private static void OnAddRow(TDEffect memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDEffectTable Id already exists {0}", id));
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
		/// Matches dataList.Count, since both collections are only filled together in OnAddRow.
		/// </summary>
		public static int count
		{
			get
            {
                return m_DataCache.Count;
            }
		}
        public static List<TDEffect> dataList
        {
			get
            {
				return m_DataList;
			}
        }
		/// <summary>
		/// Looks up by id rather than by list position.
		/// </summary>
		public static TDEffect GetData(int key)
        {
			if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
			}
			Log.w (string.Format("Can't find key {0} in TDEffect", key));
			return null;
        }
    }
}
