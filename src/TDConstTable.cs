/*
 * Holds two id-to-text tables, tuning constants and UI texts, each exposing a TDTableMetaData
 * built from its Parse method and a table name. TDKeyValueTable.Read parses both: it reads each
 * row's id and value through TDAppConfig and keeps the first row of a repeated id. Lookups of a
 * missing key do not throw: QueryInt and QueryFloat return the caller's default and Get returns
 * the key itself, each with a warning.
 */
using Ixberex;
using System.Collections.Generic;
using System.Globalization;

namespace SydaTia.Game
{
    /// <summary>
    /// Keys of the tuning constants in the const table.
    /// </summary>
    public enum ConstType
    {
        COIN_BOX_SPAWNTIME,
        GEM_BOX_SPAWNTIME,
        EQUIP_BOX_SPAWNTIME,
        BOSS_FISH_SPAWNTIME,
        SINGLE_FISH_SPAWNTIME,
        GROUP_FISH_SPAWNTIME,
        GEM_BIRD_SPAWNTIME,
        GOLDEN_FISH_ID,
        GOLDEN_BONUS_TIME,
        MAX_EQUIP_NUM,
        MAX_TASK_NUM,
        SPIN_BONUS_TIME,
    }

    /// <summary>
    /// Tuning constants: one Id/Value row a key, the Id being the ConstType name.
    /// </summary>
    public static class TDConstTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Const");
        private static Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        /// <summary>
        /// Replaces the whole dictionary; until the first Parse every query returns its default.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_Values = TDKeyValueTable.Read(fileData);
        }

        public static int QueryInt(ConstType key, int defaultValue = 0)
        {
            string value;
            int result;
            // Parsed with the invariant culture, so "2" gives 2 whatever the device locale; "2.5"
            // fails for an int and, like a missing key, returns defaultValue with the same
            // warning.
            if (m_Values.TryGetValue(key.ToString(), out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            Log.w("Can't find key " + key + " in TDConstTable");
            return defaultValue;
        }

        public static float QueryFloat(ConstType key, float defaultValue = 0)
        {
            string value;
            float result;
            // The invariant culture reads "0.5" as 0.5 even where the locale uses a decimal comma.
            if (m_Values.TryGetValue(key.ToString(), out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            Log.w("Can't find key " + key + " in TDConstTable");
            return defaultValue;
        }
    }

    /// <summary>
    /// Texts of the UI and of the tables' name and description keys.
    /// </summary>
    public static class TDLanguageTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Language");
        private static Dictionary<string, string> m_Texts = new Dictionary<string, string>();

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static void Parse(byte[] fileData)
        {
            m_Texts = TDKeyValueTable.Read(fileData);
        }

        /// <summary>
        /// The text of a key; an unknown key is shown as itself.
        /// </summary>
        public static string Get(string key)
        {
            string text;
            // The null check keeps TryGetValue from throwing; a null key is logged and returned as
            // null.
            if (key != null && m_Texts.TryGetValue(key, out text))
            {
                return text;
            }
            Log.w("Can't find key " + key + " in TDLanguageTable");
            return key;
        }
    }

    /// <summary>
    /// Reads a table of Id/Value rows into a dictionary.
    /// </summary>
    static class TDKeyValueTable
    {
        public static Dictionary<string, string> Read(byte[] fileData)
        {
            var values = new Dictionary<string, string>();
            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            // Computed once and passed to ReadRow for every row.
            int[] filedIndex = dataR.GetFieldIndex(TDAppConfig.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; i++)
            {
                TDAppConfig row = new TDAppConfig();
                row.ReadRow(dataR, filedIndex);
                // A repeated id is logged and skipped, so the first row wins.
                if (values.ContainsKey(row.id))
                {
                    Log.e("Invaild, Id already exists " + row.id);
                    continue;
                }
                values.Add(row.id, row.value);
            }
            return values;
        }
    }
}
