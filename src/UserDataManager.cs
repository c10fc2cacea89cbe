/*
 * Keeps per-device player statistics in PlayerPrefs: ad show, finish and click counters, a session
 * count, and accumulated total and play time. The lazily created singleton bumps the session count
 * when it is constructed. Ad callbacks increment counters and set flags that pause time tracking
 * while a video or full-screen ad is showing. Update must be called every frame to accumulate time
 * and to save it every 60 calls.
 */
using UnityEngine;

public class UserDataManager
{
    /// <summary>
    /// Each constant names a PlayerPrefs integer, so renaming one restarts that counter from zero
    /// on existing installs.
    /// </summary>
    private const string s_PlayerPrefBanneradsClick = "UserDataManager.BanneradsClickTotal";
    private const string s_PlayerPrefBanneradsShow = "UserDataManager.BanneradsShowTotal";
    private const string s_PlayerPrefFullAdsClick = "UserDataManager.FulladsClickTotal";
    private const string s_PlayerPrefFullAdsFinish = "UserDataManager.FulladsFinishTotal";
    private const string s_PlayerPrefFullAdsShow = "UserDataManager.FulladsShowTotal";
    private const string s_PlayerPrefVideoAdsClick = "UserDataManager.VideoadsClickTotal";
    private const string s_PlayerPrefVideoAdsFinish = "UserDataManager.VideoadsFinishTotal";
    private const string s_PlayerPrefVideoAdsShow = "UserDataManager.VideoadsShowTotal";

    private const string s_PlayerPrefSession = "UserDataManager.Session";
    private const string s_PlayerPrefTotalTime = "UserDataManager.TotalTime";
    private const string s_PlayerPrefPlayTime = "UserDataManager.PlayTime";

    public string AB;
    public int Uid;

    /// <summary>
    /// Seconds since this instance was created; it is never saved.
    /// </summary>
    private float m_SessionDuration;
    /// <summary>
    /// Kept as floats for per-frame accumulation but saved and loaded as rounded whole seconds, so
    /// a fraction of a second can be lost or gained on each save.
    /// </summary>
    private float m_TotalTime;
    private float m_PlayTime;
    /// <summary>
    /// Counts Update calls since the last save and is reset to zero at 60.
    /// </summary>
    private int m_FramesSinceSave;
    /// <summary>
    /// True between VideoadsShow and VideoadsFinish; while this flag or the full-screen one is set,
    /// Update stops adding total and play time.
    /// </summary>
    private bool m_VideoAdsShow;
    private bool m_FullAdsShow;

    #region Singleton
    private static UserDataManager s_Instance;

    protected UserDataManager()
    {
        // The constructor runs once per process through Instance, so each launch increments the
        // stored count, e.g. a stored 4 becomes 5.
        PlayerPrefs.SetInt(s_PlayerPrefSession, Session + 1);
        // Saved times are reloaded so that accumulation continues across launches.
        m_TotalTime = PlayerPrefs.GetInt(s_PlayerPrefTotalTime, 0);
        m_PlayTime = PlayerPrefs.GetInt(s_PlayerPrefPlayTime, 0);
        m_SessionDuration = 0;
        m_VideoAdsShow = false;
        m_FullAdsShow = false;
    }
    #endregion

    public int BanneradsClickTotal
    {
        get { return PlayerPrefs.GetInt(s_PlayerPrefBanneradsClick, 0); }
    }

    public int BanneradsShowTotal
    {
        get { return PlayerPrefs.GetInt(s_PlayerPrefBanneradsShow, 0); }
    }

    public int FulladsClickTotal
    {
        get { return PlayerPrefs.GetInt(s_PlayerPrefFullAdsClick, 0); }
    }

    public int FulladsFinishTotal
    {
        get { return PlayerPrefs.GetInt(s_PlayerPrefFullAdsFinish, 0); }
    }

    public int FulladsShowTotal
    {
        get { return PlayerPrefs.GetInt(s_PlayerPrefFullAdsShow, 0); }
    }
    public int VideoadsClickTotal
    {
        get { return PlayerPrefs.GetInt(s_PlayerPrefVideoAdsClick, 0); }
    }

    public int VideoadsFinishTotal
    {
        get { return PlayerPrefs.GetInt(s_PlayerPrefVideoAdsFinish, 0); }
    }

    public int VideoadsShowTotal
    {
        get { return PlayerPrefs.GetInt(s_PlayerPrefVideoAdsShow, 0); }
    }

    public int Lvl
    {
        get { return GameConfiguration.Instance.LevelData.Level; }
    }

    public int Session
    {
        get { return PlayerPrefs.GetInt(s_PlayerPrefSession, 0); }
    }

    public int SessionDuration
    {
        // Rounded to the nearest whole second, e.g. 12.6 seconds reports 13.
        get { return Mathf.RoundToInt(this.m_SessionDuration); }
    }

    public int TotalTime
    {
        get { return Mathf.RoundToInt(this.m_TotalTime); }
    }

    public int PlayTime
    {
        get { return Mathf.RoundToInt(this.m_PlayTime); }
    }

    /// <summary>
    /// Singleton Instance.
    /// </summary>
    public static UserDataManager Instance
    {
        get
        {
            // The first access runs the constructor, which is when the session count is
            // incremented.
            if (s_Instance == null)
                s_Instance = new UserDataManager();
            return s_Instance;
        }
    }

    /// <summary>
    /// Update method for calculating user in-game behavior.
    /// </summary>
    public void Update()
    {
        // Session duration uses unscaled time, so it keeps counting when timeScale is zero and
        // while ads show.
        m_SessionDuration += Time.unscaledDeltaTime;
        if (!m_VideoAdsShow && !m_FullAdsShow)
        {
            m_TotalTime += Time.unscaledDeltaTime;
            if (MKGameDataManager.Instance.IsGameStart() && !MKGameDataManager.Instance.IsGameOver())
            {
                // Play time uses scaled deltaTime, unlike the others, so a timeScale of zero stops
                // it; it grows only between game start and game over.
                m_PlayTime += Time.deltaTime;
            }
        }

        m_FramesSinceSave++;
        // If Update runs once per frame at 60 fps, this saves about once a second.
        if (m_FramesSinceSave >= 60)
        {
            m_FramesSinceSave = 0;
            // Stores the rounded whole seconds, which the constructor reads back on the next
            // launch.
            PlayerPrefs.SetInt(s_PlayerPrefTotalTime, TotalTime);
            PlayerPrefs.SetInt(s_PlayerPrefPlayTime, PlayTime);
        }
    }

    /// <summary>
    /// Callback when player watches rewarded video.
    /// </summary>
    /// <param name="i_Reward">Reward for the video.</param>
    public void VideoadsShow(string i_Reward)
    {
        // Pauses time tracking until VideoadsFinish clears the flag.
        m_VideoAdsShow = true;
        // Each counter update reads the stored value and writes it back plus one, e.g. 7 becomes
        // 8.
        PlayerPrefs.SetInt(s_PlayerPrefVideoAdsShow, VideoadsShowTotal + 1);
    }

    /// <summary>
    /// Callback when player finishes a rewarded video.
    /// </summary>
    /// <param name="i_Reward">Reward for the video.</param>
    public void VideoadsFinish(string i_Reward)
    {
        // Resumes time tracking, counts the finish, and then lets the game configuration update
        // its rewarded-ad data.
        m_VideoAdsShow = false;
        PlayerPrefs.SetInt(s_PlayerPrefVideoAdsFinish, VideoadsFinishTotal + 1);
        GameConfiguration.Instance.AdsSettingsData.UpdateRewardAdsData();
    }

    /// <summary>
    /// Callback when player clicks a rewarded video.
    /// </summary>
    /// <param name="i_Reward">Reward for the video.</param>
    public void VideoadsClick(string i_Reward)
    {
        // Clicks only count and leave the time-tracking flags unchanged.
        PlayerPrefs.SetInt(s_PlayerPrefVideoAdsClick, VideoadsClickTotal + 1);
    }

    /// <summary>
    /// Callback when player watches full screen ad.
    /// </summary>
    public void FulladsShow()
    {
        // Pauses time tracking until FulladsFinish clears the flag.
        m_FullAdsShow = true;
        PlayerPrefs.SetInt(s_PlayerPrefFullAdsShow, FulladsShowTotal + 1);
    }

    /// <summary>
    /// Callback when player finishes watching full screen ad.
    /// </summary>
    public void FulladsFinish()
    {
        // Resumes time tracking, counts the finish, and then updates the interstitial ad data.
        m_FullAdsShow = false;
        PlayerPrefs.SetInt(s_PlayerPrefFullAdsFinish, FulladsFinishTotal + 1);
        GameConfiguration.Instance.AdsSettingsData.UpdateInterstitialAdsData();
    }

    /// <summary>
    /// Callback when player clicks full screen ad.
    /// </summary>
    public void FulladsClick()
    {
        PlayerPrefs.SetInt(s_PlayerPrefFullAdsClick, FulladsClickTotal + 1);
    }

    /// <summary>
    /// Callback when banner ads show.
    /// </summary>
    public void BanneradsShow()
    {
        // Banner ads are only counted and never pause time tracking.
        PlayerPrefs.SetInt(s_PlayerPrefBanneradsShow, BanneradsShowTotal + 1);
    }

    /// <summary>
    /// Callback when banner ads clicked.
    /// </summary>
    public void BanneradsClick()
    {
        PlayerPrefs.SetInt(s_PlayerPrefBanneradsClick, BanneradsClickTotal + 1);
    }

    /// <summary>
    /// Callback when player clicks a button.
    /// </summary>
    /// <param name="i_Name">Button name.</param>
    public void ButtonClick(string i_Name)
    {
    }

    /// <summary>
    /// Callack when user levels up.
    /// </summary>
    /// <param name="i_NewLevel">New level.</param>
    public void LevelUp(int i_NewLevel)
    {
    }
}
