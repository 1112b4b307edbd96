/*
 * Holds one carrier skill row and derives a price list from it. ReadRow fills the members through
 * the filedIndex map built from GetFieldHeadIndex. Reset then splits the PriceParam string into
 * BigInteger values, which are exposed as PriceFloats. Reset has to run after ReadRow, as the
 * table's Parse does; otherwise PriceFloats stays null.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class TDCarrierSkill
    {
        public TDCarrierSkill()
        {
        }

        /// <summary>
        /// Null until Reset runs, and still null when priceParam is null or empty. Otherwise it
        /// holds one entry for each '#'-separated piece, in the order they appear.
        /// </summary>
        private BigInteger[] m_PriceFloats = null;
        public BigInteger[] PriceFloats
        {
            get { return m_PriceFloats; }
        }

        private string m_SkillName = null;
        private string m_CarrierSkillIcon = null;
        private string m_SkillId = null;
        private string m_SkillBaseVal = null;
        private string m_SkillAddVal = null;
        private string m_PriceParam = null;
        EInt m_Id = 0;
        EInt m_Formulald = 0;
        EInt m_LvlLimit = 0;

        /// <summary>
        /// Only derives PriceFloats from the price string that has already been read; a second call
        /// rebuilds the array from the same string.
        /// </summary>
        public void Reset()
        {
            ExtractPrice();
        }

        private void ExtractPrice()
        {
            if (string.IsNullOrEmpty(priceParam)) return;
            // Example: "100#2500#40000" splits into three pieces, so the array gets three
            // BigInteger entries in the same order.
            string[] priceStrs = priceParam.Split('#');
            m_PriceFloats = new BigInteger[priceStrs.Length];
            for (int i = 0; i < priceStrs.Length; i++)
            {
                m_PriceFloats[i] = new BigInteger(priceStrs[i]);
            }
        }

        public int id { get { return m_Id; } }

        public string skillName { get { return m_SkillName; } }

        public string carrierSkillIcon { get { return m_CarrierSkillIcon; } }

        public string skillId { get { return m_SkillId; } }

        public string skillBaseVal { get { return m_SkillBaseVal; } }

        public string skillAddVal { get { return m_SkillAddVal; } }

        public int formulald { get { return m_Formulald; } }

        public string priceParam { get { return m_PriceParam; } }

        public int lvlLimit { get { return m_LvlLimit; } }


        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int field = 0;
            // Uses the same field loop as the other row types. Slot numbers come from filedIndex,
            // and PriceParam is stored raw here and split later by Reset.
            while ((field = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[field])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_SkillName = dataR.ReadString();
                        break;
                    case 2:
                        m_CarrierSkillIcon = dataR.ReadString();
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
                        m_LvlLimit = dataR.ReadInt();
                        break;
                }
            }
        }

        /// <summary>
        /// Nine columns. The dictionary's capacity matches the entry count, and each value is the
        /// case label that ReadRow uses for that column.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dic = new Dictionary<string, int>(9);
            dic.Add("Id", 0);
            dic.Add("SkillName", 1);
            dic.Add("CarrierSkillIcon", 2);
            dic.Add("SkillId", 3);
            dic.Add("SkillBaseVal", 4);
            dic.Add("SkillAddVal", 5);
            dic.Add("Formulald", 6);
            dic.Add("PriceParam", 7);
            dic.Add("LvlLimit", 8);
            return dic;
        }
    }
}
