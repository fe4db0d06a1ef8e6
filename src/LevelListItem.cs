/*
 * Fills one level row with its label, solved text and completed mark, and starts that level when
 * clicked if it is completed or marked solving.
 */
using Games.Table;
using UnityEngine;
using UnityEngine.UI;

public class LevelListItem : MonoBehaviour
{
    [SerializeField]
    private Text    m_LevelText         = null;
    [SerializeField]
    private Text    m_InfoText          = null;
    [SerializeField]
    private Image   m_IconImage         = null;
    [SerializeField]
    private Image   m_CompletedImage    = null;

    private LevelInfo  curLevelInfo;
    private bool       solving;

    public void Setup(LevelInfo levelInfo)
    {
        curLevelInfo        = levelInfo;
        string tmpStr = levelInfo.name;
        // Names longer than four characters become "Level" plus everything from index 5, so
        // "LEVEL12" becomes "Level12" and a five-character name gives just "Level".
        if (tmpStr.Length > 4)
        {
            tmpStr = "Level" + levelInfo.name.Substring(5);
        }
        m_LevelText.text    = tmpStr;
        m_InfoText.text = "Not Solved";
        if (levelInfo.solving == true)
        {
            solving = true;
            m_InfoText.text = "Not Solved";
        }
        else 
        {
            solving = false;
        }

        // Completion overrides the text to "Solved" and turns on the mark that OnClick checks.
        if (GameManager.Instance.IsLevelCompleted(levelInfo))
        {
            m_CompletedImage.enabled    = true;
            m_InfoText.text = "Solved";
        }
        else
        {
            m_CompletedImage.enabled    = false;
        }
    }

    public void OnClick()
    {
        if (m_CompletedImage.enabled || solving == true)
        {
            GameManager.Instance.StartNewLevel(curLevelInfo.contentIndex, curLevelInfo.chapterIndex, curLevelInfo.levelIndex);
        }       
    }
}
