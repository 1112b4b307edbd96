/*
 * Holds one carrier row as read from the carrier data table. GetFieldHeadIndex gives each column
 * name a slot number, and the table turns that map into the filedIndex array. ReadRow then uses
 * filedIndex to send each field of the row to its member, and the getters return the EInt and
 * EFloat members as plain int and float values.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class TDCarrier
    {
        private string m_Unlock = null;
        private string m_UnlockSkill = null;
        private string m_CarrierRes = null;
        private string m_CarrierPos = null;
        EInt m_Id = 0;
        EInt m_Level = 0;
        EFloat m_NeedScale = 0;

        public TDCarrier()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// The EInt and EFloat members reach callers only through their conversion to int and float
        /// in these getters.
        /// </summary>
        public int id { get { return m_Id; } }

        public int level { get { return m_Level; } }

        public string unlock { get { return m_Unlock; } }

        public string unlockSkill { get { return m_UnlockSkill; } }

        public string carrierRes { get { return m_CarrierRes; } }

        public string carrierPos { get { return m_CarrierPos; } }

        public float needScale { get { return m_NeedScale; } }


        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field = 0;
            // Loops over the row's fields until MoreFieldOnRow gives -1. A column whose slot has
            // no case, or a column the row never supplies, leaves its member at its initial value,
            // which is null for the strings.
            while ((field = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[field])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_Level = dataR.ReadInt();
                        break;
                    case 2:
                        m_Unlock = dataR.ReadString();
                        break;
                    case 3:
                        m_UnlockSkill = dataR.ReadString();
                        break;
                    case 4:
                        m_CarrierRes = dataR.ReadString();
                        break;
                    case 5:
                        m_CarrierPos = dataR.ReadString();
                        break;
                    case 6:
                        m_NeedScale = dataR.ReadFloat();
                        break;
                }
            }
        }

        /// <summary>
        /// Each value must equal the case label in ReadRow that reads that column, and each key is
        /// the column header that the table matches against the data.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dic = new Dictionary<string, int>(7);
            dic.Add("Id", 0);
            dic.Add("Level", 1);
            dic.Add("Unlock", 2);
            dic.Add("UnlockSkill", 3);
            dic.Add("CarrierRes", 4);
            dic.Add("CarrierPos", 5);
            dic.Add("NeedScale", 6);
            return dic;
        }
    }
}
