/*
 * Holds one Id/Value row of the app config table. ReadRow walks the fields remaining on the row
 * and uses the header-to-slot map from GetFieldHeadIndex to store each one as the Id or the Value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	public class TDAppConfig {
		private string m_Id;
		private string m_Value;
		public TDAppConfig(){

		}
		
		public void Reset(){
			
		}
		
		public string id{
			get{ return m_Id; }
		}
		public string value{
			get{ return m_Value; }
		}
		
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int c = 0;
			// The loop ends when MoreFieldOnRow returns -1; any other value is used as an index
			// into filedIndex.
			while ((c = dataR.MoreFieldOnRow()) != -1)
			{
				switch (filedIndex[c])
				{
				case 0:
					m_Id = dataR.ReadString();
					break;
				case 1:
					m_Value = dataR.ReadString();
					break;
				}
			}
		}
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> dictHeadFieldIndex = new Dictionary<string, int>(2);
			dictHeadFieldIndex.Add("Id", 0);
			dictHeadFieldIndex.Add("Value", 1);
			return dictHeadFieldIndex;
		}
	}
}
