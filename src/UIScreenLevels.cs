/*
 * Fills the level list of one chapter: OnShow clears earlier rows, reads the chapter's levels from
 * the game's content library and adds one prefab row per level, set up with a LevelInfo.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level list of the chapter that Show hands over as a ChapterInfo.
/// </summary>
public class UIScreenLevels : UIScreen
{
    [SerializeField]
    private LevelListItem m_LevelItemPrefab = null;

    public override void OnShow(object data)
    {
        ClearRows();
        ChapterInfo chapterInfo = (ChapterInfo)data;
        PlayerInfo player = GameManager.Instance.SelfDataInfo;
        // chapterIndex counts from one, so chapter 1 reads chapters[0]; levelIndex below is made
        // one-based the same way.
        List<Level> levels = GameManager.Instance.DictionaryLibInfo.contentInfos[chapterInfo.contentIndex].chapters[chapterInfo.chapterIndex - 1].levels;
        for (int i = 0; i < levels.Count; i++)
        {
            LevelInfo levelInfo = new LevelInfo();
            levelInfo.contentIndex  = chapterInfo.contentIndex;
            levelInfo.chapterIndex  = chapterInfo.chapterIndex;
            levelInfo.levelIndex    = i + 1;
            levelInfo.name          = levels[i].levelName;
            levelInfo.description   = levels[i].levelDesc;
            // True only for the one level that matches the player's current content, chapter and
            // level.
            levelInfo.solving       = chapterInfo.contentIndex == player.nCurContent && chapterInfo.chapterIndex == player.nCurChapterIndex && i + 1 == player.nCurLevelIndex;
            AddRow(m_LevelItemPrefab).Setup(levelInfo);
        }
    }
}
