/*
 * Reads tab-separated text tables and caches the content table. ReaderPList joins the lines of a
 * file and its numbered parts, taking each part from persistent data before Resources. It reads
 * the second line as column types, skips header lines, fills blank cells from earlier rows, and
 * passes each data row to a table-specific callback. InitTable_ContentInfo turns the resulting
 * object lists into typed lists in g_ContentInfo, which the getters load on first use.
 */
using Games.Table;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
namespace Games.Table
{
    [Serializable]
    public class TableManager
    {
        /// <summary>
        /// Key and cell values of the last data row read; rows with a blank key reuse them. Because
        /// they are static, they carry over between files and calls.
        /// </summary>
        private static string m_Key = string.Empty;
        private static string[] m_Value;
        private static Dictionary<int, List<Tab_ContentInfo>> g_ContentInfo = new Dictionary<int, List<Tab_ContentInfo>>();

        public TableManager()
        {
        }

        /// <summary>
        /// Splits one row into exactly as many cells as there are column types. An empty cell
        /// becomes "--" in a non-string column and an empty string in a string column: with types
        /// int, int, string, "5\t\tabc" gives "5", "--", "abc". A row with more cells than types
        /// indexes past textArray and throws; a row with fewer leaves trailing nulls.
        /// </summary>
        private static string[] MySplit(string str, string[] nTypeList, string separator)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            string[] textArray = new string[nTypeList.Length];
            int cellIndex = 0;
            int startIndex = 0;
            // Using <= lets a trailing separator yield one last empty cell, so "5\t" gives "5" and
            // an empty cell.
            while (startIndex <= str.Length)
            {
                int separatorIndex = str.IndexOf(separator, startIndex);
                if (separatorIndex < 0)
                {
                    string lastCell = str.Substring(startIndex);
                    if (string.IsNullOrEmpty(lastCell) && (nTypeList[cellIndex].ToLower() != "string"))
                    {
                        textArray[cellIndex++] = "--";
                    }
                    else
                    {
                        textArray[cellIndex++] = lastCell;
                    }
                    break;
                }
                if (startIndex == separatorIndex)
                {
                    if (nTypeList[cellIndex].ToLower() != "string")
                    {
                        textArray[cellIndex++] = "--";
                    }
                    else
                    {
                        textArray[cellIndex++] = string.Empty;
                    }
                }
                else
                {
                    textArray[cellIndex++] = str.Substring(startIndex, separatorIndex - startIndex);
                }
                startIndex = separatorIndex + 1;
            }
            return textArray;
        }

        public static bool ReaderPList(string xmlFile, SerializableTable _fun, Dictionary<int, List<object>> _hash)
        {
            string[] fileNameParts = xmlFile.Split(new char[] { '.' });
            // Drops the six-character "Table/" prefix, so "Table/ContentInfo.txt" reads parts
            // named ContentInfo, ContentInfo-1, ContentInfo-2 and so on.
            string fileName = fileNameParts[0].Substring(6);
            List<string> lines = new List<string>();
            int partIndex = 0;
            // Part 0 has no suffix, and the loop stops at the first part index found in neither
            // place, so a missing part number ends the table.
            while (true)
            {
                string partSuffix = string.Empty;
                if (partIndex > 0)
                {
                    partSuffix = "-" + partIndex.ToString();
                }
                string[] partLines = null;
                string path = Application.persistentDataPath + "/ResData/Table/" + fileName + partSuffix + ".txt";
                if (File.Exists(path))
                {
                    StreamReader reader = File.OpenText(path);
                    string text = reader.ReadToEnd();
                    reader.Close();
                    partLines = text.Split(new char[] { '\n' });
                }
                else
                {
                    TextAsset asset = Resources.Load(fileNameParts[0] + partSuffix, typeof(TextAsset)) as TextAsset;
                    if (null != asset)
                    {
                        partLines = asset.text.Split(new char[] { '\n' });
                    }
                }
                if (partLines == null)
                {
                    break;
                }
                foreach (string line in partLines)
                {
                    lines.Add(line);
                }
                partIndex++;
            }
            int rowIndex = 0;
            string[] nTypeList = null;
            foreach (string row in lines)
            {
                int nkey = -1;
                if (rowIndex == 1)
                {
                    string typeRow = row;
                    // Lines are split on '\n' only, so a trailing '\r' from CRLF files is removed
                    // here.
                    if ((typeRow.Length >= 1) && (typeRow[typeRow.Length - 1] == '\r'))
                    {
                        typeRow = typeRow.TrimEnd(new char[] { '\r' });
                    }
                    nTypeList = typeRow.Split(new char[] { '\t' });
                    m_Value = new string[nTypeList.Length];
                    rowIndex++;
                }
                else
                {
                    rowIndex++;
                    if (rowIndex < 4)
                    {
                        continue;
                    }
                    // Blank lines and lines starting with '#' are skipped without ending the
                    // table.
                    if (string.IsNullOrEmpty(row))
                    {
                        continue;
                    }
                    if (row[0] == '#')
                    {
                        continue;
                    }
                    string dataRow = row;
                    if ((dataRow.Length >= 1) && (dataRow[dataRow.Length - 1] == '\r'))
                    {
                        dataRow = dataRow.TrimEnd(new char[] { '\r' });
                    }
                    string[] cells = MySplit(dataRow, nTypeList, "\t");
                    if (cells.Length == 0)
                    {
                        continue;
                    }
                    string key = cells[0];
                    string[] values = new string[cells.Length];
                    // A row with a blank key inherits the last key and, cell by cell, any blank
                    // value from the previous row, while its own values become the new carry-over.
                    // The first data row therefore needs a key, because int.Parse throws on the
                    // empty starting m_Key.
                    if (string.IsNullOrEmpty(key) || key.Equals("--"))
                    {
                        key = m_Key;
                        nkey = int.Parse(key);
                        values[0] = key;
                        for (int j = 1; j < cells.Length; j++)
                        {
                            if (string.IsNullOrEmpty(cells[j]) || (cells[j] == "--"))
                            {
                                values[j] = m_Value[j];
                            }
                            else
                            {
                                values[j] = cells[j];
                                m_Value[j] = cells[j];
                            }
                        }
                    }
                    else
                    {
                        // In a keyed row every "--" becomes "0": cells "7", "--", "x" give "7",
                        // "0", "x". These values also become the carry-over.
                        m_Key = key;
                        nkey = int.Parse(key);
                        for (int k = 0; k < cells.Length; k++)
                        {
                            if (cells[k] == "--")
                            {
                                values[k] = "0";
                                m_Value[k] = "0";
                            }
                            else
                            {
                                values[k] = cells[k];
                                m_Value[k] = cells[k];
                            }
                        }
                    }
                    // The callback gets the filled row and its key, and decides whether to keep
                    // the row.
                    _fun(values, nkey, _hash);
                }
            }
            // Returns true even when no part of the file was found.
            return true;
        }

        public static int ConvertToInt32(string value)
        {
            // A leading '*' is dropped before conversion, so "*12" gives 12; text that is not a
            // number throws.
            if (value.Length >= 1 && value[0] == '*')
            {
                string str = value.Substring(1);
                return Convert.ToInt32(str);
            }
            return Convert.ToInt32(value);
        }

        public static long ConvertToInt64(string value)
        {
            if (value.Length >= 1 && value[0] == '*')
            {
                string str = value.Substring(1);
                return Convert.ToInt64(str);
            }
            return Convert.ToInt64(value);
        }

        /// <summary>
        /// Convert.ToSingle parses with the current culture, so the decimal separator it expects
        /// depends on the device locale.
        /// </summary>
        public static float ConvertToSingle(string value)
        {
            if (value.Length >= 1 && value[0] == '*')
            {
                string str = value.Substring(1);
                return Convert.ToSingle(str);
            }
            return Convert.ToSingle(value);
        }

        public static bool InitTable_ContentInfo()
        {
            // Clearing first means a failed load leaves the cache empty, and the getters will try
            // again.
            g_ContentInfo.Clear();
            Dictionary<int, List<object>> _hash = new Dictionary<int, List<object>>();
            if (!Tab_ContentInfo.LoadTable(_hash))
            {
                return false;
            }
            foreach (KeyValuePair<int, List<object>> pair in _hash)
            {
                List<Tab_ContentInfo> list = new List<Tab_ContentInfo>();
                foreach (object row in pair.Value)
                {
                    list.Add((Tab_ContentInfo) row);
                }
                g_ContentInfo.Add(pair.Key, list);
            }
            return true;
        }

        /// <summary>
        /// Combines each table's load result, so the result is false if any table fails; only the
        /// content table is loaded here.
        /// </summary>
        public bool InitTable()
        {
            bool flag = true;
            flag &= InitTable_ContentInfo();
            return flag;
        }

        public static List<Tab_ContentInfo> GetContentInfoByID(int nKey)
        {
            // The cache loads lazily; if the table yields no rows, every call reloads the file.
            if (g_ContentInfo.Count == 0)
            {
                InitTable_ContentInfo();
            }
            if (g_ContentInfo.ContainsKey(nKey))
            {
                return g_ContentInfo[nKey];
            }
            return null;
        }

        public static Tab_ContentInfo GetContentInfoByID(int nKey, int nIndex)
        {
            if (g_ContentInfo.Count == 0)
            {
                InitTable_ContentInfo();
            }
            // Returns null for an unknown key or for an index outside 0 to count minus one.
            if (g_ContentInfo.ContainsKey(nKey) && ((nIndex >= 0) && (nIndex < g_ContentInfo[nKey].Count)))
            {
                return g_ContentInfo[nKey][nIndex];
            }
            return null;
        }

        public static Dictionary<int, List<Tab_ContentInfo>> GetContentInfo()
        {
            if (g_ContentInfo.Count == 0)
            {
                InitTable_ContentInfo();
            }
            // The cached dictionary itself is returned, so changes made by callers alter the
            // cache.
            return g_ContentInfo;
        }
    }
}
