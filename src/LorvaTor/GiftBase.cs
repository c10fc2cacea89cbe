using System;
using LorvaTor;
using UnityEngine;

/// <summary>
/// Timed gift: after each claim the player waits GiftWaitSeconds for the next one. The last claim
/// time is kept in PlayerPrefs (the first launch counts as a claim). Every update reports progress
/// (0 to 1) and the time left through WaitingForGift, or calls GiftReady once when the wait is over.
/// The clock is the launch time plus Time.realtimeSinceStartup.
/// </summary>
public class GiftBase : LifeCycleAttacher, ICoreLoopEvents, IUpdateEvents
{
    public float GiftWaitSeconds = 4 * 60 * 60;

    public string PlayerPrefsKey = "Gift.LastClaimTicks";

    protected float m_ProgressPercentage;

    protected string m_TimeRemainingText = string.Empty;

    protected bool m_IsGiftReady;

    DateTime m_LaunchTime;

    DateTime? m_LastClaimTime;

    public bool IsGiftReady => m_IsGiftReady;

    protected DateTime Now => m_LaunchTime.AddSeconds(Time.realtimeSinceStartup);

    protected virtual void Awake()
    {
        m_LaunchTime = DateTime.UtcNow.AddSeconds(-Time.realtimeSinceStartup);
    }

    DateTime lastClaimTime
    {
        get
        {
            if (m_LastClaimTime == null)
            {
                long ticks;
                if (long.TryParse(PlayerPrefs.GetString(PlayerPrefsKey, string.Empty), out ticks))
                {
                    m_LastClaimTime = new DateTime(ticks, DateTimeKind.Utc);
                }
                else
                {
                    saveClaimTime(Now);
                }
            }

            return m_LastClaimTime.Value;
        }
    }

    void saveClaimTime(DateTime i_Time)
    {
        m_LastClaimTime = i_Time;
        PlayerPrefs.SetString(PlayerPrefsKey, i_Time.Ticks.ToString());
    }

    public virtual void OnCoreLoop_Awake()
    {
        // The next update announces a ready gift again to the fresh core loop.
        m_IsGiftReady = false;
    }

    public virtual void OnCoreLoop_Start()
    {
    }

    public virtual void OnCoreLoop_End()
    {
    }

    public virtual void OnCoreLoop_Reset()
    {
        m_IsGiftReady = false;
    }

    public virtual void OnUpdate_Update()
    {
        UpdateGift();
    }

    protected void UpdateGift()
    {
        TimeSpan timeLeft = lastClaimTime.AddSeconds(GiftWaitSeconds) - Now;

        if (timeLeft <= TimeSpan.Zero)
        {
            m_ProgressPercentage = 1.0f;
            m_TimeRemainingText = formatTime(TimeSpan.Zero);
            if (!m_IsGiftReady)
            {
                m_IsGiftReady = true;
                GiftReady();
            }
            return;
        }

        m_IsGiftReady = false;
        m_ProgressPercentage = GiftWaitSeconds > 0 ? Mathf.Clamp01(1.0f - (float)(timeLeft.TotalSeconds / GiftWaitSeconds)) : 1.0f;
        m_TimeRemainingText = formatTime(timeLeft);
        WaitingForGift();
    }

    static string formatTime(TimeSpan i_Time)
    {
        // Rounded up, so the last second still shows 00:00:01.
        int seconds = (int)Math.Ceiling(i_Time.TotalSeconds);
        return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    /// <summary>
    /// Called each update while waiting.
    /// </summary>
    protected virtual void WaitingForGift()
    {
    }

    /// <summary>
    /// Called once when the wait is over.
    /// </summary>
    protected virtual void GiftReady()
    {
    }

    /// <summary>
    /// Claims the gift: the wait restarts from now.
    /// </summary>
    public virtual void ResetGiftTime()
    {
        saveClaimTime(Now);
        m_IsGiftReady = false;
        UpdateGift();
    }
}
