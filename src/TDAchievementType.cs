/*
 * Holds one row of the achievement type table: an id and a process string. GetFieldHeadIndex names
 * the two columns and their slot numbers, and ReadRow uses the filedIndex array built from them to
 * send each field to its member.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class TDAchievementType
    {
        private string m_Process = null;
        EInt m_Id = 0;

        public TDAchievementType()
        {
        }

        public void Reset()
        {
        }

        public int id { get { return m_Id; } }

        public string process { get { return m_Process; } }

        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field = 0;
            // Stops when MoreFieldOnRow returns -1; a slot with no case here leaves every member
            // unchanged.
            while ((field = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[field])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_Process = dataR.ReadString();
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dic = new Dictionary<string, int>(2);
            dic.Add("Id", 0);
            dic.Add("Process", 1);
            return dic;
        }
    }
}
