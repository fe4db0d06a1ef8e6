/*
 * Keeps at most one Tween component per object; Run reconfigures and enables it, and it disables
 * itself when done. Update works out progress from the time since the start, eases it, and writes
 * either local position or local scale. onFinish runs once, at the end.
 */
using System;
using UnityEngine;

/// <summary>
/// Moves a transform's local position or scale to a target over a time, one step each frame.
/// </summary>
public class Tween : MonoBehaviour
{
    public enum TweenStyle
    {
        Linear,
        EaseOut
    }

    private bool        m_Scale     = false;
    private Vector3     m_From;
    private Vector3     m_To;
    private float       m_StartTime = 0f;
    private float       m_Duration  = 0f;
    private TweenStyle  m_Style     = TweenStyle.Linear;
    private Action      m_OnFinish  = null;

    public static void ScaleTo(Transform target, Vector3 to, float duration, TweenStyle style, Action onFinish)
    {
        Run(target, true, target.localScale, to, duration, style, onFinish);
    }

    public static void MoveTo(Transform target, Vector3 from, Vector3 to, float duration, TweenStyle style, Action onFinish)
    {
        target.localPosition = from;
        Run(target, false, from, to, duration, style, onFinish);
    }

    /// <summary>
    /// One tween runs per object; a new one replaces the running one.
    /// </summary>
    private static void Run(Transform target, bool scale, Vector3 from, Vector3 to, float duration, TweenStyle style, Action onFinish)
    {
        Tween tween = target.GetComponent<Tween>();
        if (!tween)
        {
            tween = target.gameObject.AddComponent<Tween>();
        }
        tween.m_Scale       = scale;
        tween.m_From        = from;
        tween.m_To          = to;
        // Progress counts from the moment of this call, so a replaced tween restarts its timing.
        tween.m_StartTime   = Time.time;
        tween.m_Duration    = duration;
        tween.m_Style       = style;
        tween.m_OnFinish    = onFinish;
        // Enabling the component resumes Update on one that finished and disabled itself earlier.
        tween.enabled       = true;
    }

    void Update()
    {
        // With a positive duration, t runs from 0 to 1; halfway through a 0.3 s tween, at 0.15 s,
        // t is 0.5.
        float t = Mathf.Clamp01((Time.time - m_StartTime) / m_Duration);
        if (m_Style == TweenStyle.EaseOut)
        {
            // EaseOut turns t = 0.5 into 1 - 0.25 = 0.75, so the motion is fast at first and slows
            // toward the end.
            t = 1f - (1f - t) * (1f - t);
        }
        Vector3 value = m_From + (m_To - m_From) * t;
        if (m_Scale)
        {
            transform.localScale = value;
        }
        else
        {
            transform.localPosition = value;
        }
        if (t >= 1f)
        {
            // The tween is disabled before the callback runs, so a callback that starts a new
            // tween on this object leaves it enabled.
            enabled = false;
            if (m_OnFinish != null)
            {
                m_OnFinish();
            }
        }
    }
}
