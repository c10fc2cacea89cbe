/*
 * Draws progress by changing the Progress rect's horizontal offsets instead of moving it. Normally
 * the right edge is pulled in by the unfilled width. With Inverse, the left edge is pushed in
 * instead, so the bar fills from the other side. The vertical offsets are kept as they are.
 */
using UnityEngine;

public class ProgressBarUIRect : ProgressBarUIBase
{
    public bool Inverse;

    private Vector2 m_Buffer;

    protected override void start()
    {
        m_Buffer = new Vector2();

        base.start();
    }

    protected override void updateProgress(float i_Procent)
    {
        m_ProcentNow = i_Procent;

        if (i_Procent >= 1)
        {
            m_Buffer.Set(0, Progress.offsetMin.y);
            Progress.offsetMin = m_Buffer;

            m_Buffer.Set(0, Progress.offsetMax.y);
            Progress.offsetMax = m_Buffer;
        }
        else if (i_Procent <= 0)
        {
            m_Buffer.Set(Inverse ? m_ProgressBarWidth : 0, Progress.offsetMin.y);
            Progress.offsetMin = m_Buffer;

            m_Buffer.Set(!Inverse ? -m_ProgressBarWidth : 0, Progress.offsetMax.y);
            Progress.offsetMax = m_Buffer;
        }
        else
        {
            // For example, width 200 at 0.75 gives a left inset of 50 with Inverse, and otherwise
            // a right offset of -50.
            m_Buffer.Set(Inverse ? m_ProgressBarWidth * (1 - m_ProcentNow) : 0, Progress.offsetMin.y);
            Progress.offsetMin = m_Buffer;

            m_Buffer.Set(!Inverse ? -m_ProgressBarWidth * (1 - m_ProcentNow) : 0, Progress.offsetMax.y);
            Progress.offsetMax = m_Buffer;
        }
    }
}
