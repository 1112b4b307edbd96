/*
 * Holds one row of the map table. ReadRow stores the raw fields. Reset parses the color string
 * into a Color and the '#'-separated fishId and fishRate strings into int lists. The raw unlock
 * string is turned into a BigInteger cost by TDMapTable, which keeps those costs by row order.
 */
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{	
    /// <summary>
    /// 地图表
    /// </summary>
	public class TDMap
	{
        /// <summary>
        /// Ints parsed from fishRate; null while fishRate is null or empty.
        /// </summary>
        private List<int> m_FishRates;
        /// <summary>
        /// Ints parsed from fishId; null while fishId is null or empty.
        /// </summary>
        private List<int> m_FishIDs;
        /// <summary>
        /// Color built from mapColor in ExtractHexColor.
        /// </summary>
        private Color m_WaterColor;

        public List<int> FishRates
        {
            get { return m_FishRates; }
        }

        public List<int> FishIDs
        {
            get { return m_FishIDs; }
        }

        public Color WaterColor
        {
            get { return m_WaterColor; }
        }
    	/// <summary>
    	/// 游戏使用时应手动调用此函数以保证数据被解析至可用
    	/// </summary>
    	public void Reset()
		{
            // The three steps read separate raw fields, so their order does not matter.
            ExtractHexColor();
			ExtractID();
            ExtractRate();
		}

        /// <summary>
        /// Trim('#') removes every '#' at both ends, so "#1A2B3C" and "1A2B3C#" both reach
        /// HexToColor as "1A2B3C".
        /// </summary>
        void ExtractHexColor()
        {
            // 这里的 # 仅是去一下策划的表里可能已经存在的 #
            m_WaterColor = mapColor.Trim('#').HexToColor();   
        }

		void ExtractID()
        {
            if (string.IsNullOrEmpty(fishId))
            {
                return;
            }

            // Splits on '#'; the element order follows the string.
            m_FishIDs = Helper.String2ListInt(fishId, "#");
        }

        void ExtractRate()
        {
            if (string.IsNullOrEmpty(fishRate))
            {
                return;
            }

            m_FishRates = Helper.String2ListInt(fishRate, "#");
        }

		#region define members
		/// <summary>
		/// Raw row values; numeric fields start at 0 when their column is missing.
		/// </summary>
		private EInt m_Id = 0;
		private string m_MapName;
		private string m_MapIcon;
		private string m_MapColor;
		/// <summary>
		/// Kept as a string; TDMapTable.CompleteRowAdd converts it into the BigInteger cost for
		/// this row.
		/// </summary>
		private string m_Unlock;
		private string m_FishId;
		private string m_FishRate;
		private EFloat m_FishSizeRate = 0.0f;
		private EInt m_FishBoss = 0;
		#endregion

		#region define accessors
		public int id 
		{
			get
			{
				return m_Id;
			}
		}

		public string mapName
		{
			get
			{
				return m_MapName;
			}
		}

		public string mapIcon
		{
			get
			{
				return m_MapIcon;
			}
		}

		public string mapColor
		{
			get
			{
				return m_MapColor;
			}
		}

		public string unlock
		{
			get
			{
				return m_Unlock;
			}
		}

		public string fishId
		{
			get
			{
				return m_FishId;
			}
		}

		public string fishRate
		{
			get
			{
				return m_FishRate;
			}
		}

		public float fishSizeRate
		{
			get
			{
				return m_FishSizeRate;
			}
		}

		public int fishBoss
		{
			get
			{
				return m_FishBoss;
			}
		}
		#endregion

		#region define read from file
		/// <summary>
		/// Reads each reported column until MoreFieldOnRow returns -1, mapping its file position
		/// through filedIndex; numbers with no case read nothing.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int fieldIdx = -1;
			while ((fieldIdx = dataR.MoreFieldOnRow()) != -1)
			{
				switch (filedIndex[fieldIdx])
				{
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_MapName = dataR.ReadString();
						break;
					case 2:
						m_MapIcon = dataR.ReadString();
						break;
					case 3:
						m_MapColor = dataR.ReadString();
						break;
					case 4:
						m_Unlock = dataR.ReadString();
						break;
					case 5:
						m_FishId = dataR.ReadString();
						break;
					case 6:
						m_FishRate = dataR.ReadString();
						break;
					case 7:
						m_FishSizeRate = dataR.ReadFloat();
						break;
					case 8:
						m_FishBoss = dataR.ReadInt();
						break;
			default:
				break;
				}
			}
		}
        /// <summary>
        /// Header names to ReadRow case numbers; the nine entries match the nine cases.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary < string, int> dict = new Dictionary<string, int>(9)
            {
					{"Id", 0},
					{"MapName", 1},
					{"MapIcon", 2},
					{"MapColor", 3},
					{"Unlock", 4},
					{"FishId", 5},
					{"FishRate", 6},
					{"FishSizeRate", 7},
					{"FishBoss", 8},
			};
            return dict;
        }
		#endregion
	}
}
