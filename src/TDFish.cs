/*
 * Holds one row of the fish table. ReadRow fills twenty raw fields through the column map from
 * GetFieldHeadIndex. Reset then turns the fishValue string into the BigInteger FishVal.
 * TDFishTable reads fishType to sort each kept fish into a rarity list.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
	public class TDFish
	{
        /// <summary>
        /// fishValue 解析后的 BigInteger
        /// </summary>
        private BigInteger m_FishVal;

        /// <summary>
        /// Returns the number built in Reset; Reset leaves it untouched while fishValue is null or
        /// empty.
        /// </summary>
        public BigInteger FishVal
        {
            get { return m_FishVal; }
        }
    	/// <summary>
    	/// 游戏使用时应手动调用此函数以保证数据被解析至可用
    	/// </summary>
    	public void Reset()
		{
			// Must run after ReadRow, since ExtractVal reads the fishValue that ReadRow stores.
			ExtractVal();
		}

        /// <summary>
        /// Passes the whole fishValue string to the BigInteger string constructor, with no
        /// splitting.
        /// </summary>
        void ExtractVal()
        {
            if (string.IsNullOrEmpty(fishValue))
            {
                return;
            }

            m_FishVal = new BigInteger(fishValue);
        }

		#region define members
		/// <summary>
		/// Raw row values; EFloat fields start at 0.0f and EInt fields at 0 when their column is
		/// missing.
		/// </summary>
		private EInt m_Id = 0;
		private string m_FishName;
		private string m_FishDes;
		private EFloat m_NeedScale = 0.0f;
		private EFloat m_JumpScale = 0.0f;
		private string m_FishIcon;
		private string m_FishAnimation;
		private string m_CaughtAnim;
		private string m_FishAnimationShadow;
		private string m_FishAnimationShadowMat;
		private string m_FishBookAnimation;
		private string m_FishShadow;
		private string m_FishPrefab;
		/// <summary>
		/// Compared with the FishType values in TDFishTable.CompleteRowAdd to choose a rarity list.
		/// </summary>
		private EInt m_FishType = 0;
		/// <summary>
		/// Source string for FishVal.
		/// </summary>
		private string m_FishValue;
		private EFloat m_FishExp = 0.0f;
		/// <summary>
		/// Kept as a string; this class does not parse it.
		/// </summary>
		private string m_FishHp;
		private EInt m_FishStar = 0;
		private string m_BgDarkColor;
		private string m_BgLightColor;
		#endregion

		#region define accessors
		public int id 
		{
			get
			{
				return m_Id;
			}
		}

		public string fishName
		{
			get
			{
				return m_FishName;
			}
		}

		public string fishDes
		{
			get
			{
				return m_FishDes;
			}
		}

		/// <summary>
		/// Returns m_NeedScale through its implicit conversion to float.
		/// </summary>
		public float needScale
		{
			get
			{
				return m_NeedScale;
			}
		}

		public float jumpScale
		{
			get
			{
				return m_JumpScale;
			}
		}

		public string fishIcon
		{
			get
			{
				return m_FishIcon;
			}
		}

		public string fishAnimation
		{
			get
			{
				return m_FishAnimation;
			}
		}

		public string caughtAnim
		{
			get
			{
				return m_CaughtAnim;
			}
		}

		public string fishAnimationShadow
		{
			get
			{
				return m_FishAnimationShadow;
			}
		}

		public string fishAnimationShadowMat
		{
			get
			{
				return m_FishAnimationShadowMat;
			}
		}

		public string fishBookAnimation
		{
			get
			{
				return m_FishBookAnimation;
			}
		}

		public string fishShadow
		{
			get
			{
				return m_FishShadow;
			}
		}

		public string fishPrefab
		{
			get
			{
				return m_FishPrefab;
			}
		}

		public int fishType
		{
			get
			{
				return m_FishType;
			}
		}

		/// <summary>
		/// Raw string form; use FishVal for the parsed number.
		/// </summary>
		public string fishValue
		{
			get
			{
				return m_FishValue;
			}
		}

		public float fishExp
		{
			get
			{
				return m_FishExp;
			}
		}

		public string fishHp
		{
			get
			{
				return m_FishHp;
			}
		}

		public int fishStar
		{
			get
			{
				return m_FishStar;
			}
		}

		public string bgDarkColor
		{
			get
			{
				return m_BgDarkColor;
			}
		}

		public string bgLightColor
		{
			get
			{
				return m_BgLightColor;
			}
		}
		#endregion

		#region define read from file
		/// <summary>
		/// Reads each reported column until MoreFieldOnRow returns -1. Float columns use ReadFloat,
		/// int columns ReadInt, and the rest ReadString.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int fieldIdx = -1;
			while ((fieldIdx = dataR.MoreFieldOnRow()) != -1)
			{
				// The file position maps to a field number through filedIndex, so the file can
				// order its columns freely.
				switch (filedIndex[fieldIdx])
				{
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_FishName = dataR.ReadString();
						break;
					case 2:
						m_FishDes = dataR.ReadString();
						break;
					case 3:
						m_FishIcon = dataR.ReadString();
						break;
					case 4:
						m_FishAnimation = dataR.ReadString();
						break;
					case 5:
						m_CaughtAnim = dataR.ReadString();
						break;
					case 6:
						m_FishAnimationShadow = dataR.ReadString();
						break;
					case 7:
						m_FishAnimationShadowMat = dataR.ReadString();
						break;
					case 8:
						m_FishBookAnimation = dataR.ReadString();
						break;
					case 9:
						m_NeedScale = dataR.ReadFloat();
						break;
					case 10:
						m_JumpScale = dataR.ReadFloat();
						break;
					case 11:
						m_FishShadow = dataR.ReadString();
						break;
					case 12:
						m_FishPrefab = dataR.ReadString();
						break;
					case 13:
						m_FishType = dataR.ReadInt();
						break;
					case 14:
						m_FishValue = dataR.ReadString();
						break;
					case 15:
						m_FishExp = dataR.ReadFloat();
						break;
					case 16:
						m_FishHp = dataR.ReadString();
						break;
					case 17:
						m_FishStar = dataR.ReadInt();
						break;
					case 18:
						m_BgDarkColor = dataR.ReadString();
						break;
					case 19:
						m_BgLightColor = dataR.ReadString();
						break;
			default:
				break;
				}
			}
		}
        /// <summary>
        /// The numbers here follow ReadRow, not the member declaration order; for example NeedScale
        /// is 9 although it is declared fourth. Change both places together.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary < string, int> dict = new Dictionary<string, int>(20)
            {
					{"Id", 0},
					{"FishName", 1},
					{"FishDes", 2},
					{"FishIcon", 3},
					{"FishAnimation", 4},
					{"CaughtAnim", 5},
					{"FishAnimationShadow", 6},
					{"FishAnimationShadowMat", 7},
					{"FishBookAnimation", 8},
					{"NeedScale", 9},
					{"JumpScale", 10},
					{"FishShadow", 11},
					{"FishPrefab", 12},
					{"FishType", 13},
					{"FishValue", 14},
					{"FishExp", 15},
					{"FishHp", 16},
					{"FishStar", 17},
					{"BgDarkColor", 18},
					{"BgLightColor", 19},
			};
            return dict;
        }
		#endregion
	}

}
