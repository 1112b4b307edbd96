/*
 * Holds one row of the crew table. ReadRow fills the raw fields from a DataStreamReader, using the
 * column map built from GetFieldHeadIndex. Reset then parses the '#'-separated strings into a
 * BigInteger price array, skill id ints, skill base and add strings, and the unlock map and
 * experience values. Reset reads what ReadRow stored, so it must run afterwards; TDCrewTable calls
 * them in that order for each row. Each derived list stays null while its source string is null or
 * empty. IsUnlock compares the parsed unlock map with the player's current level.
 */
using Ixberex;
using System;
using System.Collections.Generic;

namespace SydaTia.Game
{
	public class TDCrew
	{
        /// <summary>
        /// priceParam 解析后的 BigInteger 数组
        /// </summary>
        private BigInteger[] m_PriceFloats;

        /// <summary>
        /// Ints parsed from skillId with '#' as the separator; null until Reset sees a non-empty
        /// skillId.
        /// </summary>
        private List<int> m_SkillList;
        /// <summary>
        /// Strings parsed from skillBaseVal with '#' as the separator; null while skillBaseVal is
        /// null or empty.
        /// </summary>
        private List<string> m_SkillBaseList;
        /// <summary>
        /// Strings parsed from skillAddVal with '#' as the separator; null while skillAddVal is
        /// null or empty.
        /// </summary>
        private List<string> m_SkillAddList;

        /// <summary>
        /// First value of unlock_map, set by Reset; IsUnlock compares it with the current level.
        /// </summary>
        private int unlockMap;
        /// <summary>
        /// Second value of unlock_map, set by Reset; 0 when that value is absent.
        /// </summary>
        private int unlockExp;

        /// <summary>
        /// Returns the array built by ExtractPrice, or null if priceParam was empty or Reset has
        /// not run.
        /// </summary>
        public BigInteger[] PriceFloats
        {
            get { return m_PriceFloats; }
        }
        public List<int> SkillList
        {
            get
            {
                return m_SkillList;
            }
        }
        public List<string> SkillBaseList
        {
            get
            {
                return m_SkillBaseList;
            }
        }
        public List<string> SkillAddList
        {
            get
            {
                return m_SkillAddList;
            }
        }

    	/// <summary>
    	/// 游戏使用时应手动调用此函数以保证数据被解析至可用
    	/// </summary>
    	public void Reset()
		{
			// Each Extract step reads only its own raw field and writes only its own result, so
			// these four calls do not depend on one another.
			ExtractPrice();
            ExtractSkill();
            ExtractSkillBase();
            ExtractSkillAdd();
            // Unlock_map holds two '#'-separated ints, for example "3#120" gives unlockMap 3 and
            // unlockExp 120; a missing value reads as 0.
            var tmp = Helper.String2ListInt(unlock_map, "#");
            unlockMap = tmp.Count > 0 ? tmp[0] : 0;
            unlockExp = tmp.Count > 1 ? tmp[1] : 0;
		}

        /// <summary>
        /// Splits priceParam on '#' and builds one BigInteger per piece, so "100#2500" gives a
        /// two-entry array; the array length equals the piece count.
        /// </summary>
        void ExtractPrice()
        {
            // A null or empty priceParam leaves m_PriceFloats unchanged, which is null on a fresh
            // instance.
            if (string.IsNullOrEmpty(priceParam))
            {
                return;
            }

            string[] strs = priceParam.Split('#');
            // A new array is made on each call, so running Reset again replaces the prices rather
            // than adding to them.
            m_PriceFloats = new BigInteger[strs.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                m_PriceFloats[i] = new BigInteger(strs[i]);
            }
        }

        void ExtractSkill()
        {
            if (string.IsNullOrEmpty(skillId))
            {
                return;
            }

            m_SkillList = Helper.String2ListInt(skillId, "#");
        }

        void ExtractSkillBase()
        {
            if (string.IsNullOrEmpty(skillBaseVal))
            {
                return;
            }

            m_SkillBaseList = Helper.String2ListString(skillBaseVal, "#");
        }

        void ExtractSkillAdd()
        {
            if (string.IsNullOrEmpty(skillAddVal))
            {
                return;
            }

            m_SkillAddList = Helper.String2ListString(skillAddVal, "#");
        }

        /// <summary>
        /// True when GameData.data.nowLevel &gt;= unlockMap. For example, unlockMap 3 unlocks at
        /// level 3 and above, while an unlockMap of 0 from a missing value unlocks at any level of
        /// 0 or more.
        /// </summary>
        public bool IsUnlock()
        {
            if (GameData.data.nowLevel >= unlockMap)
            {
                return true;
            }
            return false;
        }
        #region define members
        /// <summary>
        /// Raw values exactly as read from the row; a column absent from the file leaves its field
        /// at the default shown here.
        /// </summary>
        private EInt m_Id = 0;
		private string m_Name;
		private string m_Unlock_map;
		private EInt m_Formulald = 0;
		private string m_SkillId;
        private string m_SkillBaseVal;
        private string m_SkillAddVal;
        private string m_PriceParam;
		private EInt m_Unlock = 0;
		private EInt m_LvlLimit = 0;
		private string m_Des1;
		private string m_CrewIcon;
		private string m_CrewIcon_big;
		private string m_CrewIcon_shadow;
		private string m_Animation;
        #endregion

        #region define accessors
        /// <summary>
        /// Returns m_Id through its implicit conversion to int.
        /// </summary>
        public int id 
        {
            get
            {
                return m_Id;
            }
        }
        public string name
        {
            get
            {
                return m_Name;
            }
        }
        /// <summary>
        /// Raw "map#exp" string; Reset splits it into unlockMap and unlockExp.
        /// </summary>
        public string unlock_map
        {
            get
            {
                return m_Unlock_map;
            }
        }
        public int formulald
        {
            get
            {
                return m_Formulald;
            }
        }
        public string skillId
        {
            get
            {
                return m_SkillId;
            }
        }
        public string skillBaseVal
        {
            get
            {
                return m_SkillBaseVal;
            }
        }

        public string skillAddVal
        {
            get
            {
                return m_SkillAddVal;
            }
        }
        /// <summary>
        /// Raw '#'-separated price string; PriceFloats holds the parsed numbers.
        /// </summary>
        public string priceParam
        {
            get
            {
                return m_PriceParam;
            }
        }
        public int unlock
        {
            get
            {
                return m_Unlock;
            }
        }
        public int lvlLimit
        {
            get
            {
                return m_LvlLimit;
            }
        }
        public string des1
        {
            get
            {
                return m_Des1;
            }
        }
        public string crewIcon
        {
            get
            {
                return m_CrewIcon;
            }
        }
        public string crewIcon_big
        {
            get
            {
                return m_CrewIcon_big;
            }
        }
        public string crewIcon_shadow
        {
            get
            {
                return m_CrewIcon_shadow;
            }
        }
        public string animation
        {
            get
            {
                return m_Animation;
            }
        }
        #endregion
        #region define read from file
        /// <summary>
        /// Loops while MoreFieldOnRow returns a column position other than -1, translates that
        /// position through filedIndex into a field number, and reads the value with the reader
        /// method that matches the field's type.
        /// </summary>
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIdx = -1;
            while ((fieldIdx = dataR.MoreFieldOnRow()) != -1)
            {
                // filedIndex is indexed by the column's position in the file and holds the number
                // from GetFieldHeadIndex, so the file's column order can differ from these case
                // numbers.
                switch (filedIndex[fieldIdx])
                {
					    case 0:
							    m_Id = dataR.ReadInt();
								break;
					    case 1:
							    m_Name = dataR.ReadString();
								break;
					    case 2:
							    m_Unlock_map = dataR.ReadString();
								break;
					    case 3:
							    m_SkillId = dataR.ReadString();
								break;
					    case 4:
							    m_SkillBaseVal = dataR.ReadString();
								break;
					    case 5:
							    m_SkillAddVal = dataR.ReadString();
								break;
					    case 6:
							    m_Formulald = dataR.ReadInt();
								break;
					    case 7:
							    m_PriceParam = dataR.ReadString();
								break;
					    case 8:
							    m_Unlock = dataR.ReadInt();
								break;
					    case 9:
							    m_LvlLimit = dataR.ReadInt();
								break;
					    case 10:
							    m_Des1 = dataR.ReadString();
								break;
					    case 11:
							    m_CrewIcon = dataR.ReadString();
								break;
					    case 12:
							    m_CrewIcon_big = dataR.ReadString();
								break;
					    case 13:
							    m_CrewIcon_shadow = dataR.ReadString();
								break;
					    case 14:
							    m_Animation = dataR.ReadString();
								break;
                    // A column whose number matches no case reads nothing here.
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Maps header names to the case numbers in ReadRow. The two must change together, or a
        /// value lands in the wrong field; the capacity of 15 matches the entry count.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary < string, int> dict = new Dictionary<string, int>(15)
            {
					{"Id", 0},
					{"Name", 1},
					{"Unlock_map", 2},
					{"SkillId", 3},
					{"SkillBaseVal", 4},
					{"SkillAddVal", 5},
					{"Formulald", 6},
					{"PriceParam", 7},
					{"Unlock", 8},
					{"LvlLimit", 9},
					{"Des1", 10},
					{"CrewIcon", 11},
					{"CrewIcon_big", 12},
					{"CrewIcon_shadow", 13},
					{"Animation", 14},
			};
            return dict;
        }
        #endregion
	}

}
