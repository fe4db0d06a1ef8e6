/*
 * A panel of shortcut actions: the first-level button toggles a root of second-level buttons, and
 * each action closes that root after it runs. The actions add gold, add an extra word, wipe saved
 * progress, toggle IsNeedShowContent with its label, or mark every level of every content as
 * completed. Each one writes straight into GameManager and saves.
 */
using System.Collections.Generic;
using Games.Table;
using UnityEngine;
using UnityEngine.UI;

public class DoorController : MonoBehaviour
{
    [SerializeField]
    GameObject m_doorBtRoot = null;
    [SerializeField]
    Text m_ContentFunText = null;

    public static DoorController Instance { get; private set; }
    public bool IsNeedShowContent { get; private set; }


    /// <summary>
    /// Sets the static Instance on Awake and clears it on destroy, so other code sees null while no
    /// door panel exists.
    /// </summary>
    void Awake()
    {
        Instance = this;
        IsNeedShowContent = false;
        // The starting label matches IsNeedShowContent being false; OnClickContent swaps between
        // this text and the other one.
        m_ContentFunText.text = "打开分类功能";
    }

    void OnEnable()
    {
        // Each time the panel is shown, the second-level buttons start hidden.
        m_doorBtRoot.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /** 一级按钮回调 */
    public void OnClickDoor()
    {
        m_doorBtRoot.SetActive(!m_doorBtRoot.activeInHierarchy); //显示2级按钮
    }

    /** 2级按钮回调 隐藏 门面板*/
    public void OnClickHideDoor()
    {
        gameObject.SetActive(false);
    }

    /** 加钱按钮回调 */
    public void OnClickAddGoldCoin()
    {
        GameManager.Instance.SelfDataInfo.nGoldCounts += 10000;
        GameManager.Instance.GoldText.text = "" + GameManager.Instance.SelfDataInfo.nGoldCounts;
        GameManager.Instance.Save();
        m_doorBtRoot.gameObject.SetActive(false);
    }

    /** 加额外词按钮 回调 */
    public void OnClickAddExtraWord()
    {
        // The current game time, as text, is added as the extra word, so clicks at different times
        // add different strings.
        GameManager.Instance.AddOneExtraWord(Time.time.ToString());
        // The as cast yields null when that screen is not a UIScreenPlay, and the check then skips
        // the animation.
        UIScreenPlay uiData = GameManager.Instance.UIController.GetScreenInfo(UIScreenController.UISCREENTYPE.SCREEN_PLAY) as UIScreenPlay;
        if (uiData)
        {
            uiData.ExtraBtnScaleAnim();
        }
        m_doorBtRoot.gameObject.SetActive(false);
    }

    /** 重置按钮回调 */
    public void OnClickCleanConfig()
    {
        // Progress is saved after completed levels are cleared, while extra words are cleared and
        // stored separately through SaveExtraWords.
        GameManager.Instance.SelfDataInfo = new PlayerInfo();
        GameManager.Instance.GoldText.text = "" + GameManager.Instance.SelfDataInfo.nGoldCounts;
        GameManager.Instance.CompletedLevels.Clear();
        GameManager.Instance.Save();
        GameManager.Instance.FoundExtraWords.Clear();
        GameManager.Instance.SaveExtraWords();
        m_doorBtRoot.gameObject.SetActive(false);
    }

    /** 切换是否有 分类功能按钮 */
    public void OnClickContent()
    {
        IsNeedShowContent = !IsNeedShowContent;
        if (IsNeedShowContent == true)
        {
            m_ContentFunText.text = "关闭分类功能";
        }
        else
        {
            m_ContentFunText.text = "打开分类功能";
        }
        m_doorBtRoot.gameObject.SetActive(false);
    }

    /** 通关按钮回调 */
    public void CompleteAll() 
    {
        foreach (KeyValuePair<int, ContentInfo> info in GameManager.Instance.DictionaryLibInfo.contentInfos) 
        {
            string mark = string.Empty;
            for (int i = 0; i < info.Value.chapters.Count; i++) 
            {
                for (int j = 0; j < info.Value.chapters[i].levels.Count; j++) 
                {
                    // Keys combine the content key with 1-based chapter and level numbers: content
                    // 3, third chapter, second level gives "3_3%2". Save runs once per level.
                    mark = string.Format("{0}_{1}%{2}", info.Key, i + 1, j + 1);
                    GameManager.Instance.CompletedLevels[mark] = true;
                    GameManager.Instance.Save();
                }
            }
        }
        m_doorBtRoot.gameObject.SetActive(false);
    }
}
