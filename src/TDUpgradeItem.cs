/*
 * Loads the upgrade item table into rows that are keyed by id and kept in file order, and groups
 * the rows by btnId while parsing. Parse clears the cache, the list and the groups. For each row
 * it then calls ReadRow, OnAddRow, the empty Reset and CompleteRowAdd, which adds the row to its
 * btnId group. Parse rebuilds the grouping itself, so DictGroupItems is up to date after each
 * Reload without a separate init call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public static class TDUpgradeItemTable
    {
        static Ixberex.TDTableMetaData m_MetaData = new Ixberex.TDTableMetaData(Parse, "upgradeitem");
        static Dictionary<int, TDUpgradeItem> m_DataCache = new Dictionary<int, TDUpgradeItem>();
        static List<TDUpgradeItem> m_DataList = new List<TDUpgradeItem>();
        /// <summary>
        /// Maps each btnId to the rows with that btnId, in file order; rebuilt on every Parse.
        /// </summary>
        static Dictionary<int, List<TDUpgradeItem>> m_DictGroupItems = new Dictionary<int, List<TDUpgradeItem>>();

        /// <summary>
        /// Rows grouped by their button group (btnId).
        /// </summary>
        public static Dictionary<int, List<TDUpgradeItem>> DictGroupItems
        {
            get { return m_DictGroupItems; }
        }

        /// <summary>
        /// Runs once per parsed row, after OnAddRow, so each group list keeps file order. Example:
        /// rows with btnId 2, 1 and 2 give {2: [first, third], 1: [second]}.
        /// </summary>
        static void CompleteRowAdd(TDUpgradeItem tdData)
        {
            List<TDUpgradeItem> group;
            // The first row with a given btnId creates its list; later rows with the same btnId
            // add to that list.
            if (!m_DictGroupItems.TryGetValue(tdData.btnId, out group))
            {
                group = new List<TDUpgradeItem>();
                m_DictGroupItems.Add(tdData.btnId, group);
            }
            group.Add(tdData);
        }
        public static Ixberex.TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        /// <summary>
        /// Parse the specified fileData.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            // Groups must be cleared along with the table because CompleteRowAdd only adds to
            // them; otherwise a Reload would put every row into its group a second time.
            m_DictGroupItems.Clear();

            Ixberex.DataStreamReader dataR = new Ixberex.DataStreamReader(fileData);

            int rowCount = dataR.GetRowCount();
            // filedIndex[column] is the EFields value for that column, found by its header name,
            // and ReadRow switches on it.
            int[] filedIndex = dataR.GetFieldIndex(TDUpgradeItem.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                //解析行数据
                TDUpgradeItem memberInstance = new TDUpgradeItem();
                // Each row gets a fresh instance, so missing fields stay 0 or null.
                memberInstance.ReadRow(dataR, filedIndex);

                //把这一行加入
                OnAddRow(memberInstance);

                //添加行后数据的补齐
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Ixberex.Log.i(string.Format("Parse Success TDUpgradeItem"));
        }
        /// <summary>
        /// The first row with a given id wins; a later duplicate is logged and kept out of both
        /// m_DataCache and m_DataList.
        /// </summary>
        static void OnAddRow(TDUpgradeItem memberInstance)
        {
            int key = memberInstance.id;
            if (m_DataCache.ContainsKey(key))
            {
                Ixberex.Log.e(string.Format("Invaild,  TDUpgradeItemTable Id already exists {0}", key));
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
        public static List<TDUpgradeItem> dataList
        {
            get { return m_DataList; }
        }
        /// <summary>
        /// For a missing id this logs a warning and returns null.
        /// </summary>
        public static TDUpgradeItem GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Ixberex.Log.w(string.Format("Can't find key {0} in TDUpgradeItem", key));
            return null;
        }
    };

    /// <summary>
    /// 对应文件Bin/Table/upgradeItem.txt
    /// </summary>
    public partial class TDUpgradeItem
    {
        #region 所有字段
        EInt m_Id = 0;
        /// <summary>
        /// The group key that CompleteRowAdd uses for DictGroupItems.
        /// </summary>
        EInt m_BtnId = 0;
        EInt m_LvlLimit = 0;
        string m_KeyName = null;
        string m_Handler = null;
        string m_ButtonUpdater = null;
        string m_Icon = null;
        #endregion

        public TDUpgradeItem()
        {
        }
        /// <summary>
        /// 重置（行读取后执行）
        /// </summary>
        public void Reset()
        {
        }

        #region 字段访问

        public int id
        {
            get { return m_Id; }
        }
        public int btnId
        {
            get { return m_BtnId; }
        }
        public int lvlLimit
        {
            get { return m_LvlLimit; }
        }
        //键名
        public string keyName
        {
            get { return m_KeyName; }
        }
        //调用函数
        public string handler
        {
            get { return m_Handler; }
        }
        //按钮挂载组件
        public string buttonUpdater
        {
            get { return m_ButtonUpdater; }
        }
        //图标名称
        public string icon
        {
            get { return m_Icon; }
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
                    case (int)EFields.BtnId:
                        m_BtnId = dataR.ReadInt();
                        break;
                    case (int)EFields.LvlLimit:
                        m_LvlLimit = dataR.ReadInt();
                        break;
                    //键名
                    case (int)EFields.KeyName:
                        m_KeyName = dataR.ReadString();
                        break;
                    //调用函数
                    case (int)EFields.Handler:
                        m_Handler = dataR.ReadString();
                        break;
                    //按钮挂载组件
                    case (int)EFields.ButtonUpdater:
                        m_ButtonUpdater = dataR.ReadString();
                        break;
                    //图标名称
                    case (int)EFields.Icon:
                        m_Icon = dataR.ReadString();
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Maps all seven header names to their EFields values for GetFieldIndex in Parse.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dicRet = new Dictionary<string, int>(7);
            dicRet.Add("Id", (int)EFields.Id);
            dicRet.Add("BtnId", (int)EFields.BtnId);
            dicRet.Add("LvlLimit", (int)EFields.LvlLimit);
            dicRet.Add("KeyName", (int)EFields.KeyName);
            dicRet.Add("Handler", (int)EFields.Handler);
            dicRet.Add("ButtonUpdater", (int)EFields.ButtonUpdater);
            dicRet.Add("Icon", (int)EFields.Icon);
            return dicRet;
        }
        #endregion
    };
};
