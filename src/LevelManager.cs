/*
 * Plain data holders. ContentInfo, Chapter and Level form the hierarchy that DictionaryLib builds
 * from table rows, while ChapterInfo and LevelInfo carry display fields. Constructors create empty
 * lists so callers can Add without null checks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DictionaryLibNP;
using System.Collections.Generic;

public class ChapterInfo {
	public int contentIndex;
	public int chapterIndex;
	public string name;
	public string description;
	public Sprite icon;
	public bool solving;
}

public class LevelInfo {
	public int contentIndex;
	public int chapterIndex;
	public int levelIndex;
	public string name;
	public string description;
	public Sprite icon;
	public bool solving;
}

public class Level {
	public string letters;
	public string levelDesc;
	public string levelName;
	/// <summary>
	/// Answer words; DictionaryLib hands this same list to LevelData.
	/// </summary>
	public List<string> words;

	public Level() {
		words = new List<string> ();
	}
}

public class Chapter {
	public string chapterName;
	public List<Level> levels;

	public Chapter() {
		levels = new List<Level> ();
	}
}

public class ContentInfo {
	public string content;
	public List<Chapter> chapters;

	public ContentInfo() {
		chapters = new List<Chapter> ();
	}
}
