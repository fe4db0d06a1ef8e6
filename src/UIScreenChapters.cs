using System.Collections.Generic;
using DictionaryLibNP;
using UnityEngine;

/// <summary>
/// The chapter list: a row per chapter of every content, behind a header row per content while
/// the door panel's content switch is on.
/// </summary>
public class UIScreenChapters : UIScreen
{
    [SerializeField]
    private ChapterListItem m_ChapterItemPrefab = null;

    public override void OnShow(object data)
    {
        ClearRows();
        PlayerInfo player = GameManager.Instance.SelfDataInfo;
        bool showContent = DoorController.Instance && DoorController.Instance.IsNeedShowContent;
        foreach (KeyValuePair<int, ContentInfo> content in GameManager.Instance.DictionaryLibInfo.contentInfos)
        {
            if (showContent)
            {
                AddRow(m_ChapterItemPrefab).SetupTop(content.Value.content);
            }
            for (int i = 0; i < content.Value.chapters.Count; i++)
            {
                ChapterInfo chapterInfo = new ChapterInfo();
                chapterInfo.contentIndex    = content.Key;
                chapterInfo.chapterIndex    = i + 1;
                chapterInfo.name            = content.Value.chapters[i].chapterName;
                chapterInfo.solving         = content.Key == player.nCurContent && i + 1 == player.nCurChapterIndex;
                AddRow(m_ChapterItemPrefab).Setup(chapterInfo);
            }
        }
    }
}
