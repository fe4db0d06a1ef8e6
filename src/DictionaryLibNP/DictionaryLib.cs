/*
 * Loads a word list and answers two lookups on it: whether a string is a known word, through a
 * character trie, and which words can be spelled from given letters, through a map keyed by each
 * word's sorted letters. LoadAllContents groups table rows into content, chapter and level
 * objects. After that, StartContent picks a content and, through StartChapter and StartLevels,
 * fills curLevelDatas for the player's saved chapter. The per-level queries read curLevelDatas
 * with 1-based indices and return empty, null or false when out of range or before levels are
 * started.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DictionaryLibNP {

	public class LevelData {
		public string strCategory;
		public string strWord;
		public List<string> wordAnswers;
		public bool passed;
	}

	public class DictionaryLib {
		/// <summary>
		/// Trie root: each node maps a lowercased character to its child node, and an END_FLAG key
		/// with a null value marks that a word ends there.
		/// </summary>
		private Dictionary<char, object> keyDict;
		/// <summary>
		/// Each key is a word's characters sorted by code value in their original case, so "tea"
		/// becomes "aet". The value lists every word with that key, repeated words included.
		/// </summary>
		private SortedDictionary<string, List<string>> letters2Words;
		private char END_FLAG = '@';

		public LevelData[] curLevelDatas;

		public ContentInfo curContentInfo;

		public Dictionary<int, ContentInfo> contentInfos;

		public DictionaryLib() {
			// Entries come from the Resources text asset Datas/words, split on '|'. Empty entries
			// add nothing, since initDictionary only acts on a word's characters.
			List<string> words = new List<string>(readFile("words", '|'));
			initDictionary(words);
		}

		/// <summary>
		/// Searches again just past each hit; for 'l' in "hello" it finds indices 2 and 3 and
		/// returns 2.
		/// </summary>
		private int getCountOfCharInWords(char c, string inStr) {
			int count = 0;
			int begin_index = 0;
			while (true) {
				int temp = inStr.IndexOf (c, begin_index);
				if (temp != -1) {
					++count;
					begin_index = temp + 1;
				} else {
					break;
				}
			}
			return count;
		}

		/// <summary>
		/// True when every character of leftStr occurs in rightStr exactly as many times, ignoring
		/// extra characters in rightStr. "aet" against "aetx" is true, against "aaet" false, and an
		/// empty leftStr is always true.
		/// </summary>
		private bool isSubStr(string leftStr, string rightStr) {
			foreach (char c in leftStr) {
				if (getCountOfCharInWords(c, leftStr) != getCountOfCharInWords(c, rightStr)) {
					return false;
				}
				if (rightStr.IndexOf (c) < 0) {
					return false;
				}
			}
			return true;
		}

		private string[] readFile(string fileName, char splitChar) {
			TextAsset tempTA = Resources.Load<TextAsset> ("Datas/" + fileName);
			string[] lineDatas = tempTA.text.Split (splitChar);

			return lineDatas;
		}

		public bool IsValidWord(string w) {
			bool isSucceedFindIt = false;
			int process_num = 0;
			char[] cs = w.ToCharArray ();
			Dictionary<char, object> curDictInfo = keyDict;
			// A character with no child is skipped without advancing, so success needs every
			// character matched in turn and the final node to carry END_FLAG. The input is not
			// lowercased, so uppercase letters never match, and an empty string returns false.
			foreach (char c in cs) {
				if (curDictInfo.ContainsKey (c)) {
					++process_num;
					curDictInfo = (Dictionary<char, object>)curDictInfo [c];
				}
				if (process_num >= cs.Length && curDictInfo.ContainsKey (END_FLAG)) {
					isSucceedFindIt = true;
					break;
				}
			}
			return isSucceedFindIt;
		}

		/// <summary>
		/// The words whose letters each appear in the given letters exactly as often.
		/// </summary>
		public string[] GetWordsByLetters(List<char> letters) {
			// Every key in the sorted map is tested, so results come out grouped in key order.
			// Letters [t, e, a, x] return the words keyed "aet"; [t, e, a, a] do not.
			string lettersStr = new string (letters.ToArray ());
			List<string> words = new List<string> ();
			foreach (KeyValuePair<string, List<string>> curKVPInfo in letters2Words) {
				if (isSubStr (curKVPInfo.Key, lettersStr)) {
					words.AddRange (curKVPInfo.Value);
				}
			}
			return words.ToArray ();
		}

		private void classifyWords() {
		}

		private void initDictionary(List<string> words) {
			keyDict = new Dictionary<char, object> (words.Count);
			letters2Words = new SortedDictionary<string, List<string>> ();
			contentInfos = new Dictionary<int, ContentInfo> ();

			Dictionary<char, object> curDictInfo = null;
			foreach (string w in words) {
				curDictInfo = keyDict;
				char[] cs = w.ToCharArray ();
				// Walks from the root and creates missing nodes, so words that share a prefix
				// share nodes.
				for (int i = 0; i < cs.Length; ++i) {
					char c = cs [i];
					c = char.ToLower (c);
					if (curDictInfo.ContainsKey (c)) {
						curDictInfo = (Dictionary<char, object>)curDictInfo [c];
					} else {
						Dictionary<char, object> tempDict = new Dictionary<char, object>();
						curDictInfo.Add (c, tempDict);
						curDictInfo = tempDict;
					}
					if (i == cs.Length - 1) {
						// This check keeps a repeated word from throwing on a second Add.
						if (!curDictInfo.ContainsKey (END_FLAG)) {
							curDictInfo.Add (END_FLAG, null);
						}
						// Sorting cs in place works only here, on the last character, because the
						// loop ends right after; sorting earlier would scramble the trie path.
						System.Array.Sort (cs);
						string tempStr = new string (cs);
						if (!letters2Words.ContainsKey (tempStr)) {
							letters2Words [tempStr] = new List<string> ();
						}
						letters2Words [tempStr].Add (w);
					}
				}
			}
		}

		public void LoadAllContents() {
			// Only the first row of each list is read, and each one becomes one level.
			Dictionary<int, List<Games.Table.Tab_ContentInfo>> getContentInfos = Games.Table.TableManager.GetContentInfo ();
			foreach (KeyValuePair<int, List<Games.Table.Tab_ContentInfo>> curKVPInfo in getContentInfos) {
				if (curKVPInfo.Value != null && curKVPInfo.Value[0] != null) {
					int tempContentKey = curKVPInfo.Value[0].ContentKey;
					string tempChapterName = curKVPInfo.Value[0].ChapterName;
					// A content is created the first time its key appears; later rows with that
					// key reuse it.
					if (!contentInfos.ContainsKey(tempContentKey)) {
						ContentInfo tempContentInfo = new ContentInfo();
						tempContentInfo.content = curKVPInfo.Value[0].ContentName;
						contentInfos.Add(tempContentKey, tempContentInfo);
					}
					if (contentInfos.ContainsKey(tempContentKey) && contentInfos[tempContentKey] != null) {
						int tempCount = contentInfos[tempContentKey].chapters.Count;
						// A new chapter starts only when the name differs from the content's most
						// recent chapter. Chapters therefore follow runs of equal names in
						// enumeration order, and a name that reappears after another becomes a
						// separate chapter.
						if (tempCount <= 0 || !contentInfos[tempContentKey].chapters[tempCount - 1].chapterName.Equals(tempChapterName)) {
							Chapter tempChapterInfo = new Chapter();
							tempChapterInfo.chapterName = tempChapterName;
							contentInfos[tempContentKey].chapters.Add(tempChapterInfo);
						}
						tempCount = contentInfos[tempContentKey].chapters.Count;
						if (tempCount > 0) {
							Level tempLevelInfo = new Level();
							tempLevelInfo.letters = curKVPInfo.Value[0].Letters;
							tempLevelInfo.levelDesc = curKVPInfo.Value[0].LevelDesc;
							tempLevelInfo.levelName = curKVPInfo.Value[0].LevelName;
							for (int i = 0; i < curKVPInfo.Value[0].getWordCount(); ++i) {
								string tempWord = curKVPInfo.Value[0].GetWordbyIndex(i);
								// Empty slots and the values "0" and "-1" are skipped, so only
								// answer words reach the level.
								if (string.IsNullOrEmpty(tempWord)) {
									continue;
								}
								if (tempWord.Equals("0")) {
									continue;
								}
								if (tempWord.Equals("-1")) {
									continue;
								}
								tempLevelInfo.words.Add(tempWord);
							}
							contentInfos[tempContentKey].chapters[tempCount - 1].levels.Add(tempLevelInfo);
						}
					}
				}
			}
			// StartContent compares against this count to tell an index past the end from one that
			// is simply missing.
			GameManager.Instance.ContentCount = contentInfos.Count;
		}

		public bool StartContent(int contentIndex) {
			if (contentInfos.ContainsKey (contentIndex)) {
				curContentInfo = contentInfos [contentIndex];
			} else {
				// Logs "Win" only for an index above the loaded count. Either way nothing new is
				// selected and curContentInfo keeps its previous value.
				if (contentIndex > GameManager.Instance.ContentCount) {
					Debug.Log ("Win");
				}
				return false;
			}
			StartChapter (GameManager.Instance.SelfDataInfo.nCurChapterIndex);
			return true;
		}

		public void StartChapter(int chapterIndex) {
			// Reads the saved 1-based chapter index from SelfDataInfo rather than chapterIndex;
			// StartLevels indexes chapters with that value minus one.
			if(GameManager.Instance.SelfDataInfo.nCurChapterIndex <= curContentInfo.chapters.Count)
				StartLevels ();
		}

		public void StartLevels() {
			Chapter tempChapterInfo = curContentInfo.chapters [GameManager.Instance.SelfDataInfo.nCurChapterIndex - 1];
			List<Level> tempLevelInfos = tempChapterInfo.levels;
			if (curLevelDatas != null) {
				curLevelDatas = null;
			}
			// Replaced on every call, so level state from the previous chapter is discarded.
			curLevelDatas = new LevelData[tempLevelInfos.Count];
			for (int i = 0; i < tempLevelInfos.Count; ++i) {
				curLevelDatas[i] = new LevelData();
				curLevelDatas[i].passed = false;
				curLevelDatas[i].strWord = tempLevelInfos[i].letters;
				// Shares the Level's answer list rather than copying it.
				curLevelDatas[i].wordAnswers = tempLevelInfos[i].words;
				// Key format is content_chapter%level, so content 1, chapter 2, level 3 gives
				// "1_2%3". Existing keys are left alone, so levels already marked keep their
				// value.
				string mark = string.Format("{0}_{1}%{2}"
					,GameManager.Instance.SelfDataInfo.nCurContent
					,GameManager.Instance.SelfDataInfo.nCurChapterIndex
					,i + 1
				);
				if(!GameManager.Instance.CompletedLevels.ContainsKey(mark))
					GameManager.Instance.CompletedLevels.Add(mark, false);
			}
		}

		public string GetWordByLevel(int levelIndex) {
			string res = string.Empty;
			// levelIndex is 1-based; 0, an index past the level count, or a call before
			// StartLevels returns an empty string.
			if (levelIndex > 0 && curLevelDatas != null && levelIndex <= curLevelDatas.Length && curLevelDatas[levelIndex - 1] != null) {
				res = curLevelDatas[levelIndex - 1].strWord;
			}
			return res;
		}

		public List<string> GetAnswersByLevel(int levelIndex) {
			if (levelIndex > 0 && curLevelDatas != null && levelIndex <= curLevelDatas.Length && curLevelDatas[levelIndex - 1] != null) {
				return curLevelDatas[levelIndex - 1].wordAnswers;
			}
			return null;
		}

		public bool IsValidAnswer(int levelIndex, string answerStr) {
			if (levelIndex > 0 && curLevelDatas != null && levelIndex <= curLevelDatas.Length && curLevelDatas[levelIndex - 1] != null) {
				List<string> wordAnswers = curLevelDatas[levelIndex - 1].wordAnswers;
				foreach (string answer in wordAnswers) {
					// Exact, case-sensitive comparison.
					if (answer == answerStr) {
						return true;
					}
				}
			}
			return false;
		}

		public bool IsValidAnswerLength(int levelIndex, string answerStr) {
			if (levelIndex > 0 && curLevelDatas != null && levelIndex <= curLevelDatas.Length && curLevelDatas[levelIndex - 1] != null) {
				List<string> wordAnswers = curLevelDatas[levelIndex - 1].wordAnswers;
				foreach (string answer in wordAnswers) {
					// True if any answer has the same length, whatever its letters: with answers
					// "tea" and "eats", "xyz" passes.
					if (answer.Length == answerStr.Length) {
						return true;
					}
				}
			}
			return false;
		}
	}
}
