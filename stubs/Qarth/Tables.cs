// Stand-in for the Qarth framework's tables: tab-separated text files, first row the header names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Qarth
{
    public class TDTableMetaData
    {
        readonly Action<byte[]> m_Parse;
        public string tableName { get; }
        public TDTableMetaData(Action<byte[]> parse, string tableName) { m_Parse = parse; this.tableName = tableName; }

        /// <summary>Reads Resources/&lt;table name&gt;.txt beside the program and parses it.</summary>
        public void Load() => m_Parse(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", tableName + ".txt")));
    }

    public class DataStreamReader
    {
        readonly string[] m_Header;
        readonly List<string[]> m_Rows;
        int m_Row, m_Column = -1;

        public DataStreamReader(byte[] data)
        {
            var lines = Encoding.UTF8.GetString(data).Replace("\r", "").Split('\n').Where(l => l.Trim().Length > 0).ToList();
            m_Header = lines.Count > 0 ? lines[0].Split('\t').Select(h => h.Trim()).ToArray() : new string[0];
            m_Rows = lines.Skip(1).Select(l => l.Split('\t')).ToList();
        }

        public int GetRowCount() => m_Rows.Count;

        /// <summary>For each file column, the slot its header name has in the given list, or -1.</summary>
        public int[] GetFieldIndex(Dictionary<string, int> headIndex) =>
            m_Header.Select(h => headIndex.TryGetValue(h, out var i) ? i : -1).ToArray();

        /// <summary>The next column of the current row, or -1 at its end (the next call starts the next row).</summary>
        public int MoreFieldOnRow()
        {
            if (++m_Column < m_Header.Length) return m_Column;
            m_Column = -1;
            m_Row++;
            return -1;
        }

        string Current => m_Row < m_Rows.Count && m_Column < m_Rows[m_Row].Length ? m_Rows[m_Row][m_Column].Trim() : "";
        public string ReadString() => Current;
        public int ReadInt() => int.TryParse(Current, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public float ReadFloat() => float.TryParse(Current, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
    }

    /// <summary>Texts by key from the "language" table; a missing key reads as the key.</summary>
    public static class TDLanguageTable
    {
        static readonly Dictionary<string, string> s_Texts = new Dictionary<string, string>();
        public static TDTableMetaData metaData { get; } = new TDTableMetaData(Parse, "language");

        static void Parse(byte[] data)
        {
            s_Texts.Clear();
            var reader = new DataStreamReader(data);
            var index = reader.GetFieldIndex(new Dictionary<string, int> { { "Id", 0 }, { "Text", 1 } });
            for (int r = 0; r < reader.GetRowCount(); r++)
            {
                string key = null, text = null;
                int col;
                while ((col = reader.MoreFieldOnRow()) != -1)
                {
                    if (index[col] == 0) key = reader.ReadString();
                    else if (index[col] == 1) text = reader.ReadString();
                }
                if (key != null) s_Texts[key] = text;
            }
        }

        public static string Get(string key) => key != null && s_Texts.TryGetValue(key, out var t) ? t : key;
    }

    public struct EInt
    {
        readonly int m_Value;
        EInt(int v) { m_Value = v; }
        public static implicit operator EInt(int v) => new EInt(v);
        public static implicit operator int(EInt v) => v.m_Value;
        public override string ToString() => m_Value.ToString();
    }

    public struct EFloat
    {
        readonly float m_Value;
        EFloat(float v) { m_Value = v; }
        public static implicit operator EFloat(float v) => new EFloat(v);
        public static implicit operator float(EFloat v) => v.m_Value;
        public override string ToString() => m_Value.ToString(CultureInfo.InvariantCulture);
    }
}
