using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Ixberex
{
    public delegate void DTableOnParse(byte[] fileData);

    /// <summary>
    /// A config table's file name and the parse callback that fills the table from its bytes.
    /// </summary>
    public class TDTableMetaData
    {
        private DTableOnParse m_OnParse;
        private string m_TableName;

        public TDTableMetaData(DTableOnParse onParse, string tableName)
        {
            m_OnParse = onParse;
            m_TableName = tableName;
        }

        public string tableName { get { return m_TableName; } }
        public DTableOnParse onParse { get { return m_OnParse; } }
    }

    /// <summary>
    /// Reads a table file: UTF-8 text, tab-separated, the first line the column names, then one
    /// row a line. Rows are read in order; each MoreFieldOnRow moves to the next column of the
    /// current row, whether the last one was read or not, and gives -1 at the row's end.
    /// </summary>
    public class DataStreamReader
    {
        private string[] m_Heads;
        private List<string[]> m_Rows = new List<string[]>();
        private int m_Row;
        private int m_Col = -1;

        public DataStreamReader(byte[] fileData)
        {
            string text = Encoding.UTF8.GetString(fileData).TrimStart('\uFEFF');
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (m_Heads == null)
                {
                    m_Heads = line.Split('\t');
                }
                else if (line.Trim().Length > 0)
                {
                    m_Rows.Add(line.Split('\t'));
                }
            }
            if (m_Heads == null)
            {
                m_Heads = new string[0];
            }
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>
        /// The field code of each column by its name; -1 for a column the row class does not map.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> headIndex)
        {
            int[] index = new int[m_Heads.Length];
            for (int i = 0; i < m_Heads.Length; i++)
            {
                int code;
                index[i] = headIndex.TryGetValue(m_Heads[i].Trim(), out code) ? code : -1;
            }
            return index;
        }

        public int MoreFieldOnRow()
        {
            if (m_Row >= m_Rows.Count)
            {
                return -1;
            }
            m_Col++;
            if (m_Col < m_Heads.Length)
            {
                return m_Col;
            }
            m_Row++;
            m_Col = -1;
            return -1;
        }

        private string Cell()
        {
            string[] row = m_Rows[m_Row];
            return m_Col < row.Length ? row[m_Col].Trim() : "";
        }

        public string ReadString()
        {
            return Cell().Replace("\\n", "\n");
        }

        public int ReadInt()
        {
            string cell = Cell();
            return cell.Length == 0 ? 0 : int.Parse(cell, CultureInfo.InvariantCulture);
        }

        public float ReadFloat()
        {
            string cell = Cell();
            return cell.Length == 0 ? 0f : float.Parse(cell, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Loads config tables from Bin/Table/&lt;name&gt;.txt and hands each file to its table's parse.
    /// </summary>
    public static class TableLoader
    {
        public const string TABLE_PATH = "Bin/Table/";

        public static void LoadAll(params TDTableMetaData[] tables)
        {
            foreach (TDTableMetaData table in tables)
            {
                TextAsset asset = Resources.Load<TextAsset>(TABLE_PATH + table.tableName);
                if (asset == null)
                {
                    Log.e("Table file not found: " + TABLE_PATH + table.tableName);
                    continue;
                }
                try
                {
                    table.onParse(asset.bytes);
                }
                catch (Exception e)
                {
                    Log.e("Table parse failed: " + table.tableName);
                    Log.e(e);
                }
            }
        }
    }
}
