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
        private static string m_Key = string.Empty;
        private static string[] m_Value;
        private static Dictionary<int, List<Tab_ContentInfo>> g_ContentInfo = new Dictionary<int, List<Tab_ContentInfo>>();

        public TableManager()
        {
        }

        /// <summary>
        /// Splits one data row on the separator into exactly nTypeList.Length cells; a row with
        /// more separators than declared columns overruns textArray and throws. Returns null for an
        /// empty row.
        /// </summary>
        private static string[] MySplit(string str, string[] nTypeList, string regix)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            string[] textArray = new string[nTypeList.Length];
            int num = 0;
            int startIndex = 0;
            while (startIndex <= str.Length)
            {
                int num3 = str.IndexOf(regix, startIndex);
                if (num3 < 0)
                {
                    string str2 = str.Substring(startIndex);
                    // An empty trailing cell becomes "--" unless its column type is "string", so
                    // numeric columns can later be filled from the previous row.
                    if (string.IsNullOrEmpty(str2) && (nTypeList[num].ToLower() != "string"))
                    {
                        textArray[num++] = "--";
                    }
                    else
                    {
                        textArray[num++] = str2;
                    }
                    break;
                }
                // Two separators in a row mean an empty cell: "--" for non-string columns, an
                // empty string for string columns.
                if (startIndex == num3)
                {
                    if (nTypeList[num].ToLower() != "string")
                    {
                        textArray[num++] = "--";
                    }
                    else
                    {
                        textArray[num++] = string.Empty;
                    }
                }
                else
                {
                    textArray[num++] = str.Substring(startIndex, num3 - startIndex);
                }
                startIndex = num3 + 1;
            }
            return textArray;
        }

        /// <summary>
        /// Reads the table named by xmlFile, e.g. "Table/ContentInfo.txt" gives file name
        /// "ContentInfo" after dropping the first six characters and the extension. Parts "-1",
        /// "-2" and so on are appended until one is missing.
        /// </summary>
        public static bool ReaderPList(string xmlFile, SerializableTable _fun, Dictionary<int, List<object>> _hash)
        {
            string[] strArray = xmlFile.Split(new char[] { '.' });
            string fileName = strArray[0].Substring(6);
            List<string> list = new List<string>();
            int num = 0;
            while (true)
            {
                string str2 = string.Empty;
                if (num > 0)
                {
                    str2 = "-" + num.ToString();
                }
                string[] strArray2 = null;
                // A copy under persistentDataPath takes precedence over the built-in Resources
                // asset for the same part.
                string path = Application.persistentDataPath + "/ResData/Table/" + fileName + str2 + ".txt";
                if (File.Exists(path))
                {
                    StreamReader reader = null;
                    reader = File.OpenText(path);
                    string str3 = reader.ReadToEnd();
                    reader.Close();
                    strArray2 = str3.Split(new char[] { '\n' });
                }
                else
                {
                    TextAsset asset = Resources.Load(strArray[0] + str2, typeof(TextAsset)) as TextAsset;
                    if (null != asset)
                    {
                        strArray2 = asset.text.Split(new char[] { '\n' });
                    }
                }
                // Stops at the first part that exists in neither place, so a gap in numbering
                // hides all later parts.
                if (strArray2 == null)
                {
                    break;
                }
                foreach (string str4 in strArray2)
                {
                    list.Add(str4);
                }
                num++;
            }
            int index = 0;
            string[] nTypeList = null;
            foreach (string str5 in list)
            {
                int nkey = -1;
                // Row 1 holds the column types; rows 0, 2 and 3 are skipped, and data starts at
                // row 4. The header rows of later parts are read as data because numbering runs
                // across the joined list.
                if (index == 1)
                {
                    string str6 = str5;
                    if ((str6.Length >= 1) && (str6[str6.Length - 1] == '\r'))
                    {
                        str6 = str6.TrimEnd(new char[] { '\r' });
                    }
                    nTypeList = str6.Split(new char[] { '\t' });
                    // m_Value keeps the last non-empty value per column so blank cells can inherit
                    // it.
                    m_Value = new string[nTypeList.Length];
                    index++;
                }
                else
                {
                    index++;
                    if (index < 4)
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(str5))
                    {
                        continue;
                    }
                    if (str5[0] == '#')
                    {
                        continue;
                    }
                    string str7 = str5;
                    if ((str7.Length >= 1) && (str7[str7.Length - 1] == '\r'))
                    {
                        str7 = str7.TrimEnd(new char[] { '\r' });
                    }
                    string[] strArray5 = MySplit(str7, nTypeList, "\t");
                    if (strArray5.Length == 0)
                    {
                        continue;
                    }
                    string str8 = strArray5[0];
                    string[] strArray6 = new string[strArray5.Length];
                    // A row with an empty or "--" key continues the previous keyed row: it reuses
                    // m_Key and fills blank cells from m_Value. m_Key is static, so before any
                    // keyed row it holds an empty string and int.Parse throws.
                    if (string.IsNullOrEmpty(str8) || str8.Equals("--"))
                    {
                        str8 = m_Key;
                        nkey = int.Parse(str8);
                        strArray6[0] = str8;
                        for (int j = 1; j < strArray5.Length; j++)
                        {
                            if (string.IsNullOrEmpty(strArray5[j]) || (strArray5[j] == "--"))
                            {
                                strArray6[j] = m_Value[j];
                            }
                            else
                            {
                                strArray6[j] = strArray5[j];
                                m_Value[j] = strArray5[j];
                            }
                        }
                    }
                    else
                    {
                        m_Key = str8;
                        nkey = int.Parse(str8);
                        // A keyed row resets the carry-over: its "--" cells become "0" both here
                        // and in m_Value.
                        for (int k = 0; k < strArray5.Length; k++)
                        {
                            if (strArray5[k] == "--")
                            {
                                strArray6[k] = "0";
                                m_Value[k] = "0";
                            }
                            else
                            {
                                strArray6[k] = strArray5[k];
                                m_Value[k] = strArray5[k];
                            }
                        }
                    }
                    _fun(strArray6, nkey, _hash);
                }
            }
            return true;
        }

        /// <summary>
        /// A leading '*' is stripped before conversion, e.g. "*12" gives 12. Conversion errors from
        /// Convert are not caught.
        /// </summary>
        public static int ConvertToInt32(string value)
        {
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

        public static float ConvertToSingle(string value)
        {
            if (value.Length >= 1 && value[0] == '*')
            {
                string str = value.Substring(1);
                return Convert.ToSingle(str);
            }
            return Convert.ToSingle(value);
        }

        /// <summary>
        /// Rebuilds the cache from scratch; on load failure the cache stays empty, so the next
        /// getter call tries again.
        /// </summary>
        public static bool InitTable_ContentInfo()
        {
            g_ContentInfo.Clear();
            Dictionary<int, List<object>> _hash = new Dictionary<int, List<object>>();
            if (!Tab_ContentInfo.LoadTable(_hash))
            {
                return false;
            }
            foreach (KeyValuePair<int, List<object>> pair in _hash)
            {
                List<Tab_ContentInfo> list = new List<Tab_ContentInfo>();
                foreach (object obj2 in pair.Value)
                {
                    list.Add((Tab_ContentInfo) obj2);
                }
                g_ContentInfo.Add(pair.Key, list);
            }
            return true;
        }

        public bool InitTable()
        {
            bool flag = true;
            flag &= InitTable_ContentInfo();
            return flag;
        }

        public static List<Tab_ContentInfo> GetContentInfoByID(int nKey)
        {
            // Loads on first use. An empty table triggers a reload on every call.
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
            // Returns null rather than throwing for an unknown key or an index outside the key's
            // row list.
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
            return g_ContentInfo;
        }
    }
}
