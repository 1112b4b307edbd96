/*
 * Holds one Id/Value row of the remote config table. GetFieldHeadIndex maps the header names Id
 * and Value to slots 0 and 1, and ReadRow stores each field whose column maps to one of those
 * slots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	public class TDRemoteConfig {
		private string m_Id;
		private string m_Value;
		public TDRemoteConfig(){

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
			// Each column index is translated through filedIndex, so the order of columns in the
			// source does not matter.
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
