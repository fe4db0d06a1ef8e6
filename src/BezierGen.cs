using UnityEngine;

/// <summary>
/// A cubic Bézier curve whose inner control points are given as offsets from the end points.
/// </summary>
public class BezierGen
{
    private Vector3 m_Start;
    private Vector3 m_StartControl;
    private Vector3 m_EndControl;
    private Vector3 m_End;

    public BezierGen(Vector3 start, Vector3 startOffset, Vector3 endOffset, Vector3 end)
    {
        m_Start         = start;
        m_StartControl  = start + startOffset;
        m_EndControl    = end + endOffset;
        m_End           = end;
    }

    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        return m_Start * (u * u * u) + m_StartControl * (3f * u * u * t) + m_EndControl * (3f * u * t * t) + m_End * (t * t * t);
    }
}
