/*
 * On Awake, loads the saved progress and bonus words from JSON files under persistentDataPath,
 * rebuilds the dictionary of completed levels, loads the word contents and fills the tile pool;
 * Start then shows the chapter list. OnWordFound collects answers until every answer of the
 * current level is found, marks the level completed, and moves on through StartNewLevel, which
 * saves and shows the play screen. Completed levels are keyed by "content_chapter%level" strings.
 * Save rebuilds the stored list from the dictionary, so a change to CompletedLevels persists only
 * once Save runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using DictionaryLibNP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's start: loads the words, the contents and the saved progress, shows the chapter
/// list, and moves the player from level to level.
/// </summary>
public class GameManager : SingletonComponent<GameManager>
{
    [Tooltip("The letter sprites, A to Z in order.")]
    [SerializeField]
    private Sprite[]            m_LetterSprites     = null;
    [SerializeField]
    private LetterTile          m_LetterTilePrefab  = null;
    [SerializeField]
    private Text                m_GoldText          = null;
    [SerializeField]
    private UIScreenController  m_UIController      = null;

    private const string PLAYER_INFO_FILE   = "PlayerInfo.json";
    private const string EXTRA_WORDS_FILE   = "ExtraWords.json";
    /// <summary>
    /// IncludeFields makes System.Text.Json read and write public fields, which it otherwise skips.
    /// </summary>
    private static readonly JsonSerializerOptions s_JsonOptions = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// Holds the answers found in the current level; StartNewLevel clears it.
    /// </summary>
    private List<string> m_FoundWords = new List<string>();

    public DictionaryLib                DictionaryLibInfo   { get; private set; }
    public PlayerInfo                   SelfDataInfo        { get; set; }
    public ObjectPool                   LetterTilePool      { get; private set; }
    public int                          ContentCount        { get; set; }
    public Dictionary<string, bool>     CompletedLevels     { get; private set; }
    public List<string>                 FoundExtraWords     { get; private set; }

    public Sprite[] LetterSprites
    {
        get { return m_LetterSprites; }
    }

    public UIScreenController UIController
    {
        get { return m_UIController; }
    }

    public Text GoldText
    {
        get { return m_GoldText; }
    }

    protected override void Awake()
    {
        base.Awake();
        // With no saved file, play starts from a new PlayerInfo with its default values.
        SelfDataInfo = Load<PlayerInfo>(PLAYER_INFO_FILE) ?? new PlayerInfo();
        CompletedLevels = new Dictionary<string, bool>();
        // The saved list is copied into a dictionary for lookups; a key that appears twice ends up
        // as a single entry.
        foreach (string levelKey in SelfDataInfo.CompletedLevels)
        {
            CompletedLevels[levelKey] = true;
        }
        FoundExtraWords = Load<List<string>>(EXTRA_WORDS_FILE) ?? new List<string>();

        DictionaryLibInfo = new DictionaryLib();
        DictionaryLibInfo.LoadAllContents();
        // The pool starts with eight inactive tile copies under this object and makes more when
        // all of them are in use.
        LetterTilePool = new ObjectPool(m_LetterTilePrefab.gameObject, 8, transform);
        DictionaryLibInfo.StartContent(SelfDataInfo.nCurContent);
        m_GoldText.text = "" + SelfDataInfo.nGoldCounts;
    }

    void Start()
    {
        // hideCurrent is set and animate is not, so the list is shown in place without sliding.
        m_UIController.Show(UIScreenController.UISCREENTYPE.SCREEN_CHAPTERS, true, false, false, Tween.TweenStyle.EaseOut, null, null);
    }

    /// <summary>
    /// Past the last content StartContent fails and logs "Win": the progress points there and
    /// no level starts.
    /// </summary>
    public void StartNewLevel(int content, int chapter, int level)
    {
        SelfDataInfo.nCurContent        = content;
        SelfDataInfo.nCurChapterIndex   = chapter;
        SelfDataInfo.nCurLevelIndex     = level;
        bool started = DictionaryLibInfo.StartContent(content);
        // Answers are cleared on every call, so answers from the previous level never count toward
        // the new one.
        m_FoundWords.Clear();
        Save();
        if (started)
        {
            m_UIController.Show(UIScreenController.UISCREENTYPE.SCREEN_PLAY, true, true, false, Tween.TweenStyle.EaseOut, null, null);
        }
    }

    /// <summary>
    /// When the last answer of the level is found, the level is completed and the next one
    /// starts: the next level of the chapter, else the first of the next chapter, else the first
    /// of the next content.
    /// </summary>
    public void OnWordFound(string word)
    {
        // A repeated word returns before the completion check, so it cannot complete a level a
        // second time.
        if (m_FoundWords.Contains(word))
        {
            return;
        }
        m_FoundWords.Add(word);
        // TrueForAll is true for an empty answer list, so such a level completes on the first word
        // reported.
        if (!DictionaryLibInfo.GetAnswersByLevel(SelfDataInfo.nCurLevelIndex).TrueForAll(m_FoundWords.Contains))
        {
            return;
        }

        int content = SelfDataInfo.nCurContent;
        int chapter = SelfDataInfo.nCurChapterIndex;
        int level   = SelfDataInfo.nCurLevelIndex;
        CompletedLevels[LevelKey(content, chapter, level)] = true;
        Save();
        // For example, with 10 level entries in curLevelDatas, finishing level 10 gives 11 > 10,
        // so play moves to level 1 of the next chapter. If that chapter number exceeds the chapter
        // count, play moves to chapter 1 of the next content.
        if (++level > DictionaryLibInfo.curLevelDatas.Length)
        {
            level = 1;
            chapter++;
        }
        if (chapter > DictionaryLibInfo.curContentInfo.chapters.Count)
        {
            chapter = 1;
            content++;
        }
        StartNewLevel(content, chapter, level);
    }

    public void AddOneExtraWord(string word)
    {
        if (FoundExtraWords.Contains(word))
        {
            return;
        }
        FoundExtraWords.Add(word);
        SelfDataInfo.extraWordCount++;
        SaveExtraWords();
        Save();
    }

    public bool IsLevelCompleted(LevelInfo levelInfo)
    {
        return IsLevelCompleted(levelInfo.contentIndex, levelInfo.chapterIndex, levelInfo.levelIndex);
    }

    /// <summary>
    /// True when every level of the chapter from firstLevel on (levels count from 1) is completed.
    /// </summary>
    public bool IsChapterCompleted(ChapterInfo chapterInfo, int firstLevel)
    {
        // chapterIndex counts from 1, hence the -1 when indexing chapters.
        Chapter chapter = DictionaryLibInfo.contentInfos[chapterInfo.contentIndex].chapters[chapterInfo.chapterIndex - 1];
        // A firstLevel beyond the last level skips the loop, and the method returns true.
        for (int level = firstLevel; level <= chapter.levels.Count; level++)
        {
            if (!IsLevelCompleted(chapterInfo.contentIndex, chapterInfo.chapterIndex, level))
            {
                return false;
            }
        }
        return true;
    }

    public void Save()
    {
        // The list is rebuilt from scratch on every save, keeping only the keys whose value is
        // true.
        SelfDataInfo.CompletedLevels = new List<string>();
        foreach (KeyValuePair<string, bool> completedLevel in CompletedLevels)
        {
            if (completedLevel.Value)
            {
                SelfDataInfo.CompletedLevels.Add(completedLevel.Key);
            }
        }
        Write(PLAYER_INFO_FILE, SelfDataInfo);
    }

    public void SaveExtraWords()
    {
        Write(EXTRA_WORDS_FILE, FoundExtraWords);
    }

    private bool IsLevelCompleted(int content, int chapter, int level)
    {
        bool completed;
        // A key that is missing counts as not completed.
        return CompletedLevels.TryGetValue(LevelKey(content, chapter, level), out completed) && completed;
    }

    private static string LevelKey(int content, int chapter, int level)
    {
        return string.Format("{0}_{1}%{2}", content, chapter, level);
    }

    private static T Load<T>(string fileName) where T : class
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        // A missing file gives null, and the callers in Awake substitute an empty default.
        return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), s_JsonOptions) : null;
    }

    private static void Write<T>(string fileName, T data)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), JsonSerializer.Serialize(data, s_JsonOptions));
    }
}
