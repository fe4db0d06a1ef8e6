using System;
using UnityEngine;

public class UIScreenController : MonoBehaviour
{
    public enum UISCREENTYPE
    {
        SCREEN_CHAPTERS,
        SCREEN_LEVELS,
        SCREEN_PLAY
    }

    [Tooltip("One screen per UISCREENTYPE, in the order of the enum.")]
    [SerializeField]
    private UIScreen[]  m_Screens           = null;
    [Tooltip("How far to the side a screen starts when it slides in.")]
    [SerializeField]
    private float       m_SlideDistance     = 1080f;
    [SerializeField]
    private float       m_SlideDuration     = 0.3f;

    private UIScreen    m_CurrentScreen     = null;

    public UIScreen GetScreenInfo(UISCREENTYPE screenType)
    {
        return m_Screens[(int)screenType];
    }

    /// <summary>
    /// Shows the screen with its data. With hideCurrent the screen shown before is hidden; with
    /// animate the new one slides in, from the left when fromLeft is set, else from the right.
    /// onShown runs once the screen is in place.
    /// </summary>
    public void Show(UISCREENTYPE screenType, bool hideCurrent, bool animate, bool fromLeft, Tween.TweenStyle style, Action onShown, object data)
    {
        UIScreen screen = GetScreenInfo(screenType);
        if (hideCurrent && m_CurrentScreen && m_CurrentScreen != screen)
        {
            m_CurrentScreen.gameObject.SetActive(false);
        }
        m_CurrentScreen = screen;
        screen.gameObject.SetActive(true);
        screen.OnShow(data);
        if (animate)
        {
            Vector3 from = new Vector3(fromLeft ? -m_SlideDistance : m_SlideDistance, 0f, 0f);
            Tween.MoveTo(screen.transform, from, Vector3.zero, m_SlideDuration, style, onShown);
        }
        else if (onShown != null)
        {
            onShown();
        }
    }
}
