/*
 * Turns the bytes of the "Purchase" table into TDPurchase rows cached by id and serves them to
 * callers. Parse first empties the cache. It then asks the reader to match the file's column
 * headers against the names in GetFieldHeadIndex. Each row's TDPurchase fills itself through
 * ReadRow, where the field codes of that map pick which value is read. Rows whose id is already
 * cached are logged and dropped. GetData finds rows only after Parse has run, and otherwise gives
 * null with a warning.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// How the shop shows a product.
    /// </summary>
    public enum PurchaseState
    {
        NORMAL = 0,
        RECOMMAND = 1,
        HOT = 2,
        SOLDOUT = 3,
    }

    /// <summary>
    /// Store products by id ("p1", "p2", ...): gems given, icon, shop state and price text.
    /// </summary>
    public static class TDPurchaseTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Purchase");
        private static Dictionary<string, TDPurchase> m_DataCache = new Dictionary<string, TDPurchase>();

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static void Parse(byte[] fileData)
        {
            // Without this clear, a second parse of the same file would report every id as a
            // duplicate and keep the old rows.
            m_DataCache.Clear();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            // filedIndex is indexed by the column number that MoreFieldOnRow returns and holds the
            // field code that ReadRow switches on.
            int[] filedIndex = dataR.GetFieldIndex(TDPurchase.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDPurchase memberInstance = new TDPurchase();
                memberInstance.ReadRow(dataR, filedIndex);
                // The first row with an id wins: if rows 3 and 7 both have id "p1", row 7 is
                // logged and skipped.
                if (m_DataCache.ContainsKey(memberInstance.id))
                {
                    Log.e(string.Format("Invaild, TDPurchaseTable Id already exists {0}", memberInstance.id));
                    continue;
                }
                m_DataCache.Add(memberInstance.id, memberInstance);
            }
        }

        public static TDPurchase GetData(string key)
        {
            TDPurchase data;
            if (m_DataCache.TryGetValue(key, out data))
            {
                return data;
            }
            Log.w(string.Format("Can't find key {0} in TDPurchase", key));
            return null;
        }
    }

    public class TDPurchase
    {
        private string m_Id;
        private EInt m_ItemNum = 0;
        private string m_ItemIcon;
        private EInt m_PurchaseState = 0;
        private string m_Price;

        public string id { get { return m_Id; } }
        public int itemNum { get { return m_ItemNum; } }
        public string itemIcon { get { return m_ItemIcon; } }
        public string price { get { return m_Price; } }

        public PurchaseState GetPurchaseState()
        {
            // Any stored number outside 0..3 casts to an unnamed PurchaseState rather than
            // failing.
            return (PurchaseState)(int)m_PurchaseState;
        }

        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int c = 0;
            while ((c = dataR.MoreFieldOnRow()) != -1)
            {
                // Fields absent from a row keep their defaults: null strings, 0 for itemNum and
                // NORMAL for the state.
                switch (filedIndex[c])
                {
                    case 0:
                        m_Id = dataR.ReadString();
                        break;
                    case 1:
                        m_ItemNum = dataR.ReadInt();
                        break;
                    case 2:
                        m_ItemIcon = dataR.ReadString();
                        break;
                    case 3:
                        m_PurchaseState = dataR.ReadInt();
                        break;
                    case 4:
                        m_Price = dataR.ReadString();
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> dictHeadFieldIndex = new Dictionary<string, int>(5);
            dictHeadFieldIndex.Add("Id", 0);
            dictHeadFieldIndex.Add("ItemNum", 1);
            dictHeadFieldIndex.Add("ItemIcon", 2);
            dictHeadFieldIndex.Add("PurchaseState", 3);
            dictHeadFieldIndex.Add("Price", 4);
            return dictHeadFieldIndex;
        }
    }
}
