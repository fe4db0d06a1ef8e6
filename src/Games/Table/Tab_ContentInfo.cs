/*
 * Holds one row of the content table stored at Table/ContentInfo.txt. LoadTable passes that path
 * and SerializableTable to TableManager.ReaderPList, which calls SerializableTable for each data
 * row with its cells and integer key. A row with exactly MAX_RECORD cells becomes an instance
 * appended to the list under that key. Fields are set only there and read through getters, with
 * the ten words reached by index.
 */
using System;
using System.Collections.Generic;

namespace Games.Table
{
    [Serializable]
    public class Tab_ContentInfo
    {        
        private string m_ChapterName;
        private int m_ContentKey;
        private string m_ContentName;
        private int m_Id;        
        private string m_Letters;
        private string m_LevelDesc;
        private string m_LevelName;
        /// <summary>
        /// Ten slots, filled from the word columns ID_WORD1 to ID_WORD10.
        /// </summary>
        private string[] m_Word = new string[10];        
        private const string TAB_FILE_DATA = "Table/ContentInfo.txt";

        /// <summary>
        /// Cell positions within a row; position 1 is never read, and MAX_RECORD is the cell count
        /// a row must have to be kept.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_CONTENTKEY = 2,
            ID_CONTENTNAME = 3,
            ID_CHAPTERNAME = 4,
            ID_LETTERS = 5,
            ID_LEVELDESC = 6,
            ID_LEVELNAME = 7,
            ID_WORD1 = 8,
            ID_WORD2 = 9,
            ID_WORD3 = 10,
            ID_WORD4 = 11,
            ID_WORD5 = 12,
            ID_WORD6 = 13,
            ID_WORD7 = 14,
            ID_WORD8 = 15,
            ID_WORD9 = 16,
            ID_WORD10 = 17,
            MAX_RECORD = 18
        }
        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public string ChapterName
        {
            get
            {
                return this.m_ChapterName;
            }
        }

        public int ContentKey
        {
            get
            {
                return this.m_ContentKey;
            }
        }

        public string ContentName
        {
            get
            {
                return this.m_ContentName;
            }
        }        

        public int Id
        {
            get
            {
                return this.m_Id;
            }
        }

        public string Letters
        {
            get
            {
                return this.m_Letters;
            }
        }

        public string LevelDesc
        {
            get
            {
                return this.m_LevelDesc;
            }
        }

        public string LevelName
        {
            get
            {
                return this.m_LevelName;
            }
        }

        /// <summary>
        /// Fixed at the length of m_Word, so it is the bound GetWordbyIndex checks.
        /// </summary>
        public int getWordCount()
        {
            return 10;
        }

        public string GetWordbyIndex(int idx)
        {
            // Out-of-range indexes such as -1 or 10 return an empty string instead of throwing.
            if (idx >= 0 && idx < getWordCount())
                return this.m_Word[idx];
            else 
                return String.Empty;
        }

        public static bool LoadTable(Dictionary<int, List<object>> _tab)
        {
            // Returns false only when ReaderPList does.
            if (!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Cell 0 holds the row key the reader also passes as skey, so m_Id matches skey.
        /// </summary>
        public static void SerializableTable(string[] valuesList, int skey, Dictionary<int, List<object>> _hash)
        {
            // Rows with any other cell count are dropped without adding anything to _hash.
            if (valuesList.Length != (int)_ID.MAX_RECORD)
            {
                return;
            }                           
            // Numeric columns go through ConvertToInt32, which strips a leading '*' and throws on
            // text that is not a number.
            Tab_ContentInfo info = new Tab_ContentInfo
            {
                m_ChapterName = valuesList[(int)_ID.ID_CHAPTERNAME],
                m_ContentKey = TableManager.ConvertToInt32(valuesList[(int)_ID.ID_CONTENTKEY]),
                m_ContentName = valuesList[(int)_ID.ID_CONTENTNAME],
                m_Id = TableManager.ConvertToInt32(valuesList[(int)_ID.ID_ID]),                
                m_Letters = valuesList[(int)_ID.ID_LETTERS],
                m_LevelDesc = valuesList[(int)_ID.ID_LEVELDESC],
                m_LevelName = valuesList[(int)_ID.ID_LEVELNAME],
                m_Word = {
                    [0] = valuesList[(int)_ID.ID_WORD1],
                    [1] = valuesList[(int)_ID.ID_WORD2],
                    [2] = valuesList[(int)_ID.ID_WORD3],
                    [3] = valuesList[(int)_ID.ID_WORD4],
                    [4] = valuesList[(int)_ID.ID_WORD5],
                    [5] = valuesList[(int)_ID.ID_WORD6],
                    [6] = valuesList[(int)_ID.ID_WORD7],
                    [7] = valuesList[(int)_ID.ID_WORD8],
                    [8] = valuesList[(int)_ID.ID_WORD9],
                    [9] = valuesList[(int)_ID.ID_WORD10]
                }
        };
            // Rows sharing a key end up in one list, in the order the reader passes them.
            if (_hash.ContainsKey(skey))
            {
                List<object> v = _hash[skey];
                v.Add(info);
                return;
            }
            List<object> list = new List<object>();
            list.Add(info);
            _hash.Add(skey, list);
        }
    }
}
