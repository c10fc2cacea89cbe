/*
 * Shows a fraction from 0 to 1 by moving the Progress rect along the bar's width, either instantly
 * or animated over a fixed time or at a fixed speed. On the first enable it waits until the end of
 * the frame, rereads the width and marks itself initialized. SetProgress calls before that only
 * store the latest request, which is replayed once ready. Subclasses override updateProgress to
 * change how a fraction is drawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProgressBarUIBase : MonoBehaviour
{
    [System.Serializable]
    public class AnimationData
    {
        public float Velocity;
        public float Time;
        public bool UseVelocity;
    }

    /// <summary>
    /// Holds the last request made before initialization.
    /// </summary>
    private class InitBufferData
    {
        public float Procent;
        public bool Animation;
        public bool IsInit;

        public InitBufferData()
        {
            IsInit = false;
            // Real requests are above -1, so -99 means no request is pending.
            Procent = -99;
        }
    }

    public RectTransform Progress;
    public AnimationData Animation;

    protected float m_ProgressBarWidth;
    protected float m_ProcentNow;

    private IEnumerator m_UpdateProgressCoroutine;
    private InitBufferData m_InitBufferData;

    public float Width
    {
        get
        {
            return m_ProgressBarWidth;
        }
    }

    private void Awake()
    {
        m_InitBufferData = new InitBufferData();
        RectTransform rectTransform = GetComponent<RectTransform>();
        // An early width read gives Width a value before the end-of-frame reread.
        m_ProgressBarWidth = rectTransform.rect.width;
    }

    private void Start()
    {
        m_UpdateProgressCoroutine = null;

        start();
    }

    private void OnEnable()
    {
        // Initialization happens once; later enables skip the coroutine.
        if (!m_InitBufferData.IsInit)
        {
            StartCoroutine(InitCoroutine());
        }
    }

    private IEnumerator InitCoroutine()
    {
        yield return new WaitForEndOfFrame();

        RectTransform rectTransform = GetComponent<RectTransform>();
        m_ProgressBarWidth = rectTransform.rect.width;

        m_InitBufferData.IsInit = true;

        if (m_InitBufferData.Procent > -1)
        {
            SetProgress(m_InitBufferData.Procent, m_InitBufferData.Animation);
        }
    }

    protected virtual void start()
    {

    }

    /// <summary>
    /// An animated call replaces any running animation. An instant call stops the animation and
    /// draws the value directly.
    /// </summary>
    public void SetProgress(float i_Procent, bool i_Animation)
    {
        if (!m_InitBufferData.IsInit)
        {
            m_InitBufferData.Procent = i_Procent;
            m_InitBufferData.Animation = i_Animation;
            return;
        }

        if (i_Animation)
        {
            if (m_UpdateProgressCoroutine != null)
            {
                StopCoroutine(m_UpdateProgressCoroutine);
            }
            m_UpdateProgressCoroutine = updateProgressCoroutine(i_Procent);
            StartCoroutine(m_UpdateProgressCoroutine);
        }
        else
        {
            if (m_UpdateProgressCoroutine != null)
            {
                StopCoroutine(m_UpdateProgressCoroutine);
            }
            updateProgress(i_Procent);
        }
    }

    protected virtual void updateProgress(float i_Procent)
    {
        m_ProcentNow = i_Procent;

        // Values outside 0 to 1 draw as completely full or completely empty.
        if (i_Procent >= 1)
        {
            Progress.anchoredPosition = new Vector2(0, 0);
        }
        else if (i_Procent <= 0)
        {
            Progress.anchoredPosition = new Vector2(-m_ProgressBarWidth, 0);
        }
        else
        {
            // Slides the rect left by the unfilled part; for example, width 200 at 0.25 gives x
            // -150.
            Progress.anchoredPosition = new Vector2(-m_ProgressBarWidth + m_ProgressBarWidth * i_Procent, 0);
        }
    }

    private IEnumerator updateProgressCoroutine(float i_Procent)
    {
        // Starts from the last drawn value, so a replaced animation continues from wherever it
        // stopped.
        float oldProcent = m_ProcentNow;
        // In velocity mode the duration scales with distance; for example, 0.2 to 0.8 at speed 2
        // takes 0.3 seconds. Otherwise Animation.Time is used whatever the distance. A zero
        // duration draws the target on the first step.
        float time = Animation.UseVelocity ? Mathf.Abs(m_ProcentNow - i_Procent) / Animation.Velocity : Animation.Time;
        float timeNow = 0;

        while (true)
        {
            // Uses scaled time, so the animation does not advance while Time.timeScale is 0.
            timeNow += Time.deltaTime;
            if (timeNow > time)
            {
                updateProgress(i_Procent);
                break;
            }
            else
            {
                updateProgress(Mathf.Lerp(oldProcent, i_Procent, timeNow / time));
            }

            yield return null;
        }

        m_UpdateProgressCoroutine = null;
    }
}
