/*
 * Loads the Equipment table into rows that are keyed by id and kept in file order, and derives
 * values for each row right after it is read. Parse maps header names to field numbers via
 * GetFieldHeadIndex, then calls ReadRow, OnAddRow and Reset for each row. Reset splits the
 * "#"-separated skill and price strings into lists and picks a display color from the quality
 * value. InitQualified groups the parsed rows by quality and reads m_DataList, so it must be
 * called after Parse and again after each Reload; until then QualifiedEquips is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public static class TDEquipmentTable
    {
        /// <summary>
        /// Maps each quality value to the rows with that quality, in file order; null until
        /// InitQualified runs.
        /// </summary>
        private static Dictionary<int, List<TDEquipment>> m_QualifiedEquips;

        public static Dictionary<int, List<TDEquipment>> QualifiedEquips
        {
            get { return m_QualifiedEquips; }
        }

        static void CompleteRowAdd(TDEquipment tdData)
        {
        }

        /// <summary>
        /// Builds a new grouping on each call. Example: rows A (quality 1), B (quality 3) and C
        /// (quality 1) give {1: [A, C], 3: [B]}.
        /// </summary>
        public static void InitQualified()
        {
            m_QualifiedEquips = new Dictionary<int, List<TDEquipment>>();
            m_DataList.ForEach(p =>
            {
                if (m_QualifiedEquips.ContainsKey(p.equipQua))
                {
                    m_QualifiedEquips[p.equipQua].Add(p);
                }
                else
                {
                    m_QualifiedEquips.Add(p.equipQua, new List<TDEquipment>() { p });
                }
            });
        }

        /// <summary>
        /// Pairs Parse with the table name "Equipment"; metaData exposes this pair.
        /// </summary>
        static Ixberex.TDTableMetaData m_MetaData = new Ixberex.TDTableMetaData(Parse, "Equipment");
        static Dictionary<int, TDEquipment> m_DataCache = new Dictionary<int, TDEquipment>();
        static List<TDEquipment> m_DataList = new List<TDEquipment>();
        public static Ixberex.TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        /// <summary>
        /// Parse the specified fileData.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            // Clearing first makes Reload replace the table; QualifiedEquips is not rebuilt here
            // and keeps the old row objects until InitQualified runs again.
            m_DataCache.Clear();
            m_DataList.Clear();

            Ixberex.DataStreamReader dataR = new Ixberex.DataStreamReader(fileData);

            int rowCount = dataR.GetRowCount();
            // filedIndex[column] is the EFields value for that column, found by its header name,
            // and ReadRow switches on it.
            int[] filedIndex = dataR.GetFieldIndex(TDEquipment.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                //解析行数据
                TDEquipment memberInstance = new TDEquipment();
                // Each row gets a fresh instance, so fields that are absent from the file stay 0
                // or null, and the lists derived by Reset stay null.
                memberInstance.ReadRow(dataR, filedIndex);

                //把这一行加入
                OnAddRow(memberInstance);

                //添加行后数据的补齐
                memberInstance.Reset();
                // Runs for every parsed row, including one that OnAddRow rejected, and does
                // nothing in this table.
                CompleteRowAdd(memberInstance);
            }
            Ixberex.Log.i(string.Format("Parse Success TDEquipment"));
        }
        /// <summary>
        /// The first row with a given id wins; a later duplicate is logged and kept out of both
        /// m_DataCache and m_DataList, so the two hold the same rows.
        /// </summary>
        static void OnAddRow(TDEquipment memberInstance)
        {
            int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Ixberex.Log.e(string.Format("Invaild,  TDEquipmentTable Id already exists {0}", key));
                return;
            }
            m_DataCache.Add(key, memberInstance);
            m_DataList.Add(memberInstance);
        }
        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }
        public static int count
        {
            get { return m_DataCache.Count; }
        }
        /// <summary>
        /// Returns the live list in file order; changing it changes the table.
        /// </summary>
        public static List<TDEquipment> dataList
        {
            get { return m_DataList; }
        }
        /// <summary>
        /// For an unknown id this logs a warning and returns null.
        /// </summary>
        public static TDEquipment GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Ixberex.Log.w(string.Format("Can't find key {0} in TDEquipment", key));
            return null;
        }
    };

    /// <summary>
    /// 对应文件Bin/Table/Equipment.txt
    /// </summary>
    public partial class TDEquipment
    {
        public TDEquipment()
        {
        }

        /// <summary>
        /// The three skill lists come from their matching "#"-separated strings and are null when
        /// that string is empty; their lengths come from the strings and are not checked against
        /// each other.
        /// </summary>
        private List<int> m_SkillList;
        private List<int> m_SkillBaseList;
        private List<int> m_SkillAddList;
        /// <summary>
        /// Holds one BigInteger for each "#"-separated entry of priceParam; null when priceParam is
        /// empty.
        /// </summary>
        private Ixberex.BigInteger[] m_PriceFloats;
        /// <summary>
        /// Display color for quality 1, 2 or 3; any other quality leaves it at default(Color),
        /// which is all zero.
        /// </summary>
        private Color m_EquipColor;

        public List<int> SkillList
        {
            get { return m_SkillList; }
        }

        public List<int> SkillBaseList
        {
            get { return m_SkillBaseList; }
        }

        public List<int> SkillAddList
        {
            get { return m_SkillAddList; }
        }

        public Ixberex.BigInteger[] PriceFloats
        {
            get { return m_PriceFloats; }
        }

        public Color EquipColor
        {
            get { return m_EquipColor; }
        }
        /// <summary>
        /// 重置（行读取后执行）
        /// </summary>
        public void Reset()
        {
            // Each step reads only its own string or the quality field, so their order does not
            // matter; each one leaves its output unset when its input is empty.
            ExtractSkill();
            ExtractSkillBase();
            ExtractSkillAdd();
            ExtractPrice();
            ExtractColor();
        }

        void ExtractSkill()
        {
            if (String.IsNullOrEmpty(skillId))
            {
                return;
            }
            m_SkillList = Ixberex.Helper.String2ListInt(skillId, "#");
        }

        void ExtractSkillBase()
        {
            if (String.IsNullOrEmpty(skillBaseVal))
            {
                return;
            }
            m_SkillBaseList = Ixberex.Helper.String2ListInt(skillBaseVal, "#");
        }

        void ExtractSkillAdd()
        {
            if (String.IsNullOrEmpty(skillAddVal))
            {
                return;
            }
            m_SkillAddList = Ixberex.Helper.String2ListInt(skillAddVal, "#");
        }

        void ExtractPrice()
        {
            if (String.IsNullOrEmpty(priceParam))
            {
                return;
            }
            // Example: "100#250" gives two BigInteger entries, built from "100" and "250". The
            // array length is always the number of '#' plus one.
            string[] priceString = priceParam.Split('#');
            m_PriceFloats = new Ixberex.BigInteger[priceString.Length];
            for (int i = 0; i < priceString.Length; i++)
            {
                m_PriceFloats[i] = new Ixberex.BigInteger(priceString[i]);
            }
        }

        void ExtractColor()
        {
            if (String.IsNullOrEmpty(equipQua.ToString()))
            {
                return;
            }
            // Channel values are written as 0–255 and divided by 255 because Unity's Color takes
            // floats from 0 to 1; the three-argument constructor sets alpha to 1.
            switch (equipQua)
            {
                case 1:
                    m_EquipColor = new Color(104f / 255f, 199f / 255f, 223f / 255f);
                    break;

                case 2:
                    m_EquipColor = new Color(90f / 255f, 162f / 255f, 228f / 255f);
                    break;

                case 3:
                    m_EquipColor = new Color(181f / 255f, 77f / 255f, 226f / 255f);
                    break;
            }
        }

        #region 所有字段
        EInt m_Id = 0;
        string m_EquipName = null;
        string m_EquipIcon = null;
        //武器品阶 1级蓝9色 2级蓝 3级紫
        EInt m_EquipQua = 0;
        string m_EquipDes = null;
        //武器技能 每个系数对应技能Id
        string m_SkillId = null;
        //每个技能的基础系数
        string m_SkillBaseVal = null;
        //每个技能的增幅系数字段格式 #z n 对应武器的当前星级数计算最终系数
        string m_SkillAddVal = null;
        //强化类型
        EInt m_Formulald = 0;
        //价格参数 强化价格的计算
        string m_PriceParam = null;
        //武器解锁等级
        EInt m_LvlLimit = 0;
        #endregion

        #region 字段访问

        public int id
        {
            get { return m_Id; }
        }
        public string equipName
        {
            get { return m_EquipName; }
        }
        public string equipIcon
        {
            get { return m_EquipIcon; }
        }
        //武器品阶 1级蓝9色 2级蓝 3级紫
        public int equipQua
        {
            get { return m_EquipQua; }
        }
        public string equipDes
        {
            get { return m_EquipDes; }
        }
        //武器技能 每个系数对应技能Id
        public string skillId
        {
            get { return m_SkillId; }
        }
        //每个技能的基础系数
        public string skillBaseVal
        {
            get { return m_SkillBaseVal; }
        }
        //每个技能的增幅系数字段格式 #z n 对应武器的当前星级数计算最终系数
        public string skillAddVal
        {
            get { return m_SkillAddVal; }
        }
        //强化类型
        public int formulald
        {
            get { return m_Formulald; }
        }
        //价格参数 强化价格的计算
        public string priceParam
        {
            get { return m_PriceParam; }
        }
        //武器解锁等级
        public int lvlLimit
        {
            get { return m_LvlLimit; }
        }
        #endregion

        #region 读取行

        /// <summary>
        /// 从一行读数据
        /// </summary>
        public void ReadRow(Ixberex.DataStreamReader dataR, int[] filedIndex)
        {
            int fieldIndex = 0;
            // Reads columns until MoreFieldOnRow returns -1; its result is the column position
            // used to index filedIndex.
            while ((fieldIndex = dataR.MoreFieldOnRow()) != -1)
            {
                // A field number with no case below sets nothing.
                switch (filedIndex[fieldIndex])
                {
                    case (int)EFields.Id:
                        m_Id = dataR.ReadInt();
                        break;
                    case (int)EFields.EquipName:
                        m_EquipName = dataR.ReadString();
                        break;
                    case (int)EFields.EquipIcon:
                        m_EquipIcon = dataR.ReadString();
                        break;
                    //武器品阶 1级蓝9色 2级蓝 3级紫
                    case (int)EFields.EquipQua:
                        m_EquipQua = dataR.ReadInt();
                        break;
                    case (int)EFields.EquipDes:
                        m_EquipDes = dataR.ReadString();
                        break;
                    //武器技能 每个系数对应技能Id
                    case (int)EFields.SkillId:
                        m_SkillId = dataR.ReadString();
                        break;
                    //每个技能的基础系数
                    case (int)EFields.SkillBaseVal:
                        m_SkillBaseVal = dataR.ReadString();
                        break;
                    //每个技能的增幅系数字段格式 #z n 对应武器的当前星级数计算最终系数
                    case (int)EFields.SkillAddVal:
                        m_SkillAddVal = dataR.ReadString();
                        break;
                    //强化类型
                    case (int)EFields.Formulald:
                        m_Formulald = dataR.ReadInt();
                        break;
                    //价格参数 强化价格的计算
                    case (int)EFields.PriceParam:
                        m_PriceParam = dataR.ReadString();
                        break;
                    //武器解锁等级
                    case (int)EFields.LvlLimit:
                        m_LvlLimit = dataR.ReadInt();
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Maps all 11 header names to their EFields values; Parse passes this map to GetFieldIndex
        /// to build filedIndex.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dicRet = new Dictionary<string, int>(11);
            dicRet.Add("Id", (int)EFields.Id);
            dicRet.Add("EquipName", (int)EFields.EquipName);
            dicRet.Add("EquipIcon", (int)EFields.EquipIcon);
            dicRet.Add("EquipQua", (int)EFields.EquipQua);
            dicRet.Add("EquipDes", (int)EFields.EquipDes);
            dicRet.Add("SkillId", (int)EFields.SkillId);
            dicRet.Add("SkillBaseVal", (int)EFields.SkillBaseVal);
            dicRet.Add("SkillAddVal", (int)EFields.SkillAddVal);
            dicRet.Add("Formulald", (int)EFields.Formulald);
            dicRet.Add("PriceParam", (int)EFields.PriceParam);
            dicRet.Add("LvlLimit", (int)EFields.LvlLimit);
            return dicRet;
        }
        #endregion
    };
};
