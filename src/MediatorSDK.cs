/*
 * Implements IMediator by forwarding rating, level analytics, scene reload and ad requests to the
 * global managers. Calls reach them through m_Managers, which yields null when Managers.Instance
 * is absent, so most methods do nothing without managers. Each level failure also advances a
 * counter that shows a game-over interstitial only after a remotely configured number of failures.
 */
using LorvaTor;

using System;


public class MediatorSDK: IMediator
{
    /// <summary>
    /// Counts failures since the last interstitial was shown; it lives as long as this mediator
    /// instance.
    /// </summary>
    int m_TryShowInterstitialCounter;

    /// <summary>
    /// Read again on every access, so it always reflects the current Managers instance.
    /// </summary>
    private ManagersGlobal m_Managers => Managers.Instance?.Global;

    #region IMediator
    public void RateUs(bool i_IsRateUs)
    {
        if (i_IsRateUs)
            OpenStoreURL();
        // Logged for both answers, while the store opens only for a positive one.
        m_Managers?.Analytics.LogRateUsEvent(i_IsRateUs);
    }

    public void OpenStoreURL()
    {
        GameSettings.Instance.About.OpenAppStoreURL();
        m_Managers?.Analytics.LogEvent("OpenStoreURL", "None", "None", 0);
    }

    public void LogLevelStart(int i_LevelId)
        => m_Managers?.Analytics.OnLevel_Start(new LevelData(i_LevelId));

    public void LogLevelFailed(int i_LevelId, int i_Place, float i_Progress)
    {
        // The fail event carries the place but not the progress.
        m_Managers?.Analytics.OnLevel_Fail(new LevelData(i_LevelId, i_Place));
        showGameOverInterstitial();
    }

    public void LogLevelFinished(int i_LevelId, int i_Place)
        => m_Managers?.Analytics.OnLevel_Complete(new LevelData(i_LevelId));

    public void RestartLevel()
    {
        // Tweens are killed before the reload so none keep acting on objects of the scene being
        // unloaded.
        DG.Tweening.DOTween.KillAll();
        if (m_Managers == null)
        {
            // Without managers, the first scene in the build is loaded directly.
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            return;
        }

        m_Managers.Scene.ReloadMainScene();
    }

    /// <summary>
    /// The comparison with true makes a null result from missing managers count as not ready.
    /// </summary>
    public bool IsRewardVideoReady() => m_Managers?.Ads.IsRewardVideoLoaded() == true;

    public void ShowFullAds()
    {
    }
    public void ShowRewardVideo(string i_Reward, Action<string> i_Callback)
    {
        if (Managers.Instance == null ||
            Managers.Instance.Global == null ||
            Managers.Instance.Global.Ads == null)
        {
            m_Managers?.Analytics.LogEvent("TroubleShoot", $"ManagersInstance: {Managers.Instance != null} Global: {Managers.Instance.Global != null} Global: {Managers.Instance.Global.Ads != null}", "None", 0);
            return;
        }
        UserDataManager.Instance.VideoadsShow(i_Reward);
        // The reward is recorded in user data both when the video is shown and when it finishes,
        // before the caller's callback runs with the value the ad manager passes.
        m_Managers?.Ads.ShowRewardVideo(i_Network => { UserDataManager.Instance.VideoadsFinish(i_Reward); i_Callback.InvokeSafe(i_Network); });
    }

    public void LogContinueNo()
    {
        m_Managers?.Analytics.LogEvent("ContinueOffer", "No", "None", 0);
    }

    public void LogContinueYes()
    {
        m_Managers?.Analytics.LogEvent("ContinueOffer", "Yes", "None", 0);
    }

    void showGameOverInterstitial()
    {
        if (Managers.Instance == null ||
            Managers.Instance.Global == null ||
            Managers.Instance.Global.Ads == null)
        {
            m_Managers?.Analytics.LogEvent("TroubleShoot", $"ManagersInstance: {Managers.Instance != null} Global: {Managers.Instance.Global != null} Global: {Managers.Instance.Global.Ads != null}", "None", 0);
        }
        var remoteSettings = m_Managers?.RemoteSettings;
        var adsManager = m_Managers?.Ads;
        // HasValue covers the null from m_Managers, and a counter setting of zero or less turns
        // game-over interstitials off.
        if (remoteSettings.HasValue()
            && adsManager.HasValue()
            && remoteSettings.GameRemoteSettings.IsInterstitialEnabled
            && remoteSettings.GameRemoteSettings.InterstitialGameOverCounter > 0)
        {
            m_TryShowInterstitialCounter++;
            // With a setting of 2 the ad can show on the third failure. The counter resets only
            // when an ad actually shows, so if none is loaded the next failure tries again.
            if (adsManager.IsInterstitialLoaded() && m_TryShowInterstitialCounter > remoteSettings.GameRemoteSettings.InterstitialGameOverCounter)
            {
                m_TryShowInterstitialCounter = 0;
                adsManager.ShowInterstitial();
            }
        }
    }

    #endregion
}
