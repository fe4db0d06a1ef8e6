/*
 * Fills one chapter row of a list from a ChapterInfo and, when clicked, opens the levels screen
 * for that chapter; rows prepared with SetupTop act as a header and ignore clicks.
 */
using Games.Table;
using UnityEngine;
using UnityEngine.UI;

public class ChapterListItem : MonoBehaviour
{
    [SerializeField]
    private Text m_ContentText = null;

    [SerializeField]
    private Text       m_ChapterText = null;
    [SerializeField]
    private Text       m_InfoText = null;
    [SerializeField]
    private Image      m_IconImaget = null;
    [SerializeField]
    private Image      m_CompletedImage = null;
    [SerializeField]
    private Image      m_Bk2Image = null;

    private ChapterInfo curChapterInfo;
    private bool        solving;

    private bool bTop = false;

    public void Setup(ChapterInfo chapterInfo)
    {
        curChapterInfo          = chapterInfo;
        m_ChapterText.text = chapterInfo.name;
        m_InfoText.text = chapterInfo.description;
        m_IconImaget.sprite     = chapterInfo.icon;
        if (chapterInfo.solving == true) 
        {
            solving = true;
        } 
        else 
        {
            solving = false;
        }
        // The completed mark also serves as the unlock flag that OnClick reads, so a row opens if
        // its chapter is completed or marked solving.
        m_CompletedImage.enabled    = GameManager.Instance.IsChapterCompleted(chapterInfo, 1);
    }

    public void SetupTop(string contentName)
    {
        bTop = true;
        // Zero alpha hides the images but leaves their enabled state unchanged, so bTop alone
        // blocks clicks on a header row.
        m_CompletedImage.color = new Color(1f, 1f, 1f, 0f);
        m_ContentText.text = contentName;
        m_Bk2Image.color = new Color(1f, 1f, 1f, 0f);
    }

    public void OnClick()
    {
        if (bTop)
        {
            return;
        }
        if (m_CompletedImage.enabled || solving == true) 
        {
            GameManager.Instance.UIController.Show(UIScreenController.UISCREENTYPE.SCREEN_LEVELS, true, true, false, Tween.TweenStyle.EaseOut, null, curChapterInfo);
        }     
    }
}
