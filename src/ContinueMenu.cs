/*
 * Pauses the game while offering a revive. A fill bar counts down over TimeToContinue in unscaled
 * time. Yes requests a rewarded video and resumes only when the video succeeds; No or timeout
 * resumes immediately. ContinueListeners receives true after a successful video and false on No or
 * timeout. IsCanShow is cleared on each Show and set again only at start and on game restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueMenu : CanvasBase
{
    public delegate void ContinueListener(bool i_IsContinue);
    /// <summary>
    /// Starting the event with an empty handler means it can be raised without a null check.
    /// </summary>
    public static event ContinueListener ContinueListeners = (bool a) => { };

    [HideInInspector]
    public bool IsCanShow;
    public float TimeToContinue;
    public Image ReviveProgress;
    private float m_TimeNow;
    private bool m_IsUpdate;

    protected override void start()
    {
        base.start();

        IsCanShow = true;
        Hide();
    }

    public override void Show()
    {
        IsCanShow = false;
        m_TimeNow = 0;
        // The countdown in Update runs only while this flag is set; both buttons clear it.
        m_IsUpdate = true;

        ReviveProgress.fillAmount = 1;

        base.Show();

        if(Application.isPlaying)
        {
            Time.timeScale = 0;
        }
    }

    public void DownYes()
    {
        m_IsUpdate = false;

        // The countdown stops before the video is requested, so a timeout cannot decline during
        // playback. The time scale stays at 0 until rewardVideoSuccess runs.
        Mediator.Instance.LogContinueYes();
        Mediator.Instance.ShowRewardVideo("revive", rewardVideoSuccess);
        UserDataManager.Instance.ButtonClick("ButtonContinueYes");
    }

    public void DownNo()
    {
        m_IsUpdate = false;

        Mediator.Instance.LogContinueNo();
        UserDataManager.Instance.ButtonClick("ButtonContinueNo");
        Time.timeScale = 1;

        ContinueListeners(false);

        Hide();
    }

    private void Update()
    {
        if(m_IsUpdate)
        {
            // Unscaled delta is needed because Time.timeScale is 0 while the prompt is open.
            m_TimeNow += Time.unscaledDeltaTime;
            if (m_TimeNow > TimeToContinue)
            {
                ReviveProgress.fillAmount = 0;
                DownNo();
            }
            else
            {
                // For example, with TimeToContinue 5 and 2 seconds elapsed, the bar is 60% full.
                ReviveProgress.fillAmount = 1 - m_TimeNow / TimeToContinue;
            }
        }
    }

    protected override void gameRestartCallback()
    {
        base.gameRestartCallback();
        Hide();
        IsCanShow = true;
    }

    private void rewardVideoSuccess(string i_Data)
    {
        Time.timeScale = 1;
        Hide();

        ContinueListeners(true);
    }
}
