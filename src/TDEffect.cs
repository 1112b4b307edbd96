/*
 * Holds one row of the effect table, an id and a text, filled by ReadRow through the column map
 * from GetFieldHeadIndex; Reset has nothing to parse here.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
	public class TDEffect
	{

    	/// <summary>
    	/// 游戏使用时应手动调用此函数以保证数据被解析至可用
    	/// </summary>
    	public void Reset()
		{
			
		}

		#region define members
		private EInt m_Id = 0;
		private string m_Text;
		#endregion

		#region define accessors
		public int id 
		{
			get
			{
				return m_Id;
			}
		}

		public string text
		{
			get
			{
				return m_Text;
			}
		}
		#endregion

		#region define read from file
		/// <summary>
		/// Reads each column the reader reports until it returns -1, and maps the column through
		/// filedIndex; numbers other than 0 and 1 read nothing.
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
						m_Text = dataR.ReadString();
						break;
			default:
				break;
				}
			}
		}
        /// <summary>
        /// Keys must match the file's header names, and the numbers must match the cases in
        /// ReadRow.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary < string, int> dict = new Dictionary<string, int>(2)
            {
					{"Id", 0},
					{"Text", 1},
			};
            return dict;
        }
		#endregion
	}

}
