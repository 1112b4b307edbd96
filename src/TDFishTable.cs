/*
 * Loads the fish table into an id dictionary, a list kept in file order, and three rarity lists
 * chosen by fishType. For each row Parse calls ReadRow, then OnAddRow, where the first id wins,
 * then Reset. CompleteRowAdd runs only if the dictionary entry for the id is this very instance,
 * so a duplicate-id row enters no list. GetListByType maps the archive panel's type to one of the
 * rarity lists.
 */
using Ixberex;
using System;
using System.Collections.Generic;

namespace SydaTia.Game
{
	public static class TDFishTable
	{
        /// <summary>
        /// The rarity lists are cleared in Parse with the rows, so a reload lists every fish once.
        /// </summary>
        private static List<TDFish> commonList = new List<TDFish>();
        private static List<TDFish> rareList = new List<TDFish>();
        private static List<TDFish> epicList = new List<TDFish>();
        /// <summary>
        /// Returns the live list, not a copy; Parse clears it in place, so a caller holding it sees
        /// the reloaded contents.
        /// </summary>
        public static List<TDFish> CommonList
        {
            get { return commonList; }
        }
        public static List<TDFish> RareList
        {
            get { return rareList; }
        }
        public static List<TDFish> EpicList
        {
            get { return epicList; }
        }
	    /// <summary>
	    /// Runs after Reset for every row that OnAddRow kept; a duplicate id lands in no list.
	    /// </summary>
	    private static void CompleteRowAdd(TDFish tdData)
	    {
            // A fishType matching none of COMMON, RARE or EPIC, such as BOSS, goes into no rarity
            // list but stays reachable through dataList and GetData.
            if (tdData.fishType.Equals((int)FishType.COMMON))
            {
                commonList.Add(tdData);
            }
            else if (tdData.fishType.Equals((int)FishType.RARE))
            {
                rareList.Add(tdData);
            }
            else if (tdData.fishType.Equals((int)FishType.EPIC))
            {
                epicList.Add(tdData);
            }
	    }

        /// <summary>
        /// Returns the same live lists as the properties, and null for any archive type other than
        /// Common, Rare or Epic.
        /// </summary>
        public static List<TDFish> GetListByType(ArchivePanel.ArchiveType type)
        {
            if (type == ArchivePanel.ArchiveType.Common)
            {
                return commonList;
            }
            else if(type == ArchivePanel.ArchiveType.Rare)
            {
                return rareList;
            }
            else if(type == ArchivePanel.ArchiveType.Epic)
            {
                return epicList;
            }
            return null;
        }

        /// <summary>
        /// Pairs Parse with the table name "Fish".
        /// </summary>
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Fish");
        public static TDTableMetaData metaData
        {
            get
            {
                return m_MetaData;
            }
        }

        private static Dictionary<int, TDFish> m_DataCache = new Dictionary<int, TDFish>();
        private static List<TDFish> m_DataList = new List<TDFish>();
		/// <summary>
		/// Clears the id cache, the full list and the rarity lists before reading the rows.
		/// </summary>
		public static void Parse(byte [] fileData)
		{
			m_DataCache.Clear();
            m_DataList.Clear();
            commonList.Clear();
            rareList.Clear();
            epicList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
				
			int rowCount = dataR.GetRowCount();
			int [] filedIndex = dataR.GetFieldIndex(TDFish.GetFieldHeadIndex());
			for (int i=0; i<rowCount; ++i)
			{
				TDFish memberInstance = new TDFish();
				
				memberInstance.ReadRow(dataR, filedIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                // This is a reference comparison. The dictionary holds the first instance with
                // this id, so a later duplicate fails the test. The key is always present, because
                // OnAddRow either added it or found it there, so the indexer finds an entry.
                if (m_DataCache[memberInstance.id] == memberInstance)
                    CompleteRowAdd(memberInstance);
			}

			Log.i (string.Format("Parse Success TDFish"));
		}
        /// <summary>
        /// The first row for an id is kept; later ones are logged and left out of the dictionary
        /// and dataList.
        /// </summary>
        private static void OnAddRow(TDFish memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDFishTable Id already exists {0}", id));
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
		/// Counts ids in the dictionary, which matches dataList.Count.
		/// </summary>
		public static int count
		{
			get
            {
                return m_DataCache.Count;
            }
		}
        public static List<TDFish> dataList
        {
			get
            {
				return m_DataList;
			}
        }
		/// <summary>
		/// Returns null with a warning for an unknown id.
		/// </summary>
		public static TDFish GetData(int key)
        {
			if (m_DataCache.ContainsKey(key))
            {
                return m_DataCache[key];
			}
			Log.w (string.Format("Can't find key {0} in TDFish", key));
			return null;
        }
    }
}
