/*
 * Wraps the Heyzap SDK for banner, interstitial and rewarded video ads. Init sets GDPR consent and
 * a network listener and, outside the editor, starts the SDK with the publisher id, prefetches a
 * rewarded video and registers display listeners. The SDK reports progress as state strings, which
 * the three callbacks map to analytics and user-data calls. The network listener keeps the last
 * reported network name, and later analytics events are tagged with it. Banner visibility changes
 * go out to a dictionary of listeners that the caller supplies.
 */
using System;
using System.Collections.Generic;
using Heyzap;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using LorvaTor;
using System.Linq;
using UnityEngine;

public class HeyZapMediation
{
    /// <summary>
    /// Holds the last network name from networkCallbackListener; it starts as "None" so no-fill
    /// events logged before any callback still carry a label.
    /// </summary>
    private string m_Network = "None";

    [ShowInInspector]
    public string PublisherId => GameSettings.Instance.AdsMediation.HeyZapID;

    /// <summary>
    /// Read only inside Init, so changing it after Init does not reach the SDK.
    /// </summary>
    public bool GDPRConsent = true;

    /// <summary>
    /// Set by ShowRewardVideo and cleared after a completed view, so the reward is granted once per
    /// show.
    /// </summary>
    private Action<string> m_RewardVideoCallback;

    private Action m_RewardVideoEnd;

    public Action OnInterstitialAvailable;

    public bool IsBannerVisible
    {
        get
        {
            return m_IsBannerVisible;
        }
        set
        {
            // Listeners are notified only on a real change; assigning the current value again
            // raises nothing.
            if (m_IsBannerVisible != value)
            {
                m_IsBannerVisible = value;
                invokeBannerStateChange(value);
            }
        }
    }

    /// <summary>
    /// Holds the caller's dictionary instance, so listeners the caller adds by key after Init are
    /// still notified.
    /// </summary>
    private Dictionary<string, Action<bool>> m_OnBannerStateChange;

    private bool m_IsBannerVisible;

    private void invokeBannerStateChange(bool i_IsShown)
    {
        if (m_OnBannerStateChange != null && m_OnBannerStateChange.Values != null)
        {
            // ToList copies the values first, so a listener that edits the dictionary while being
            // invoked does not break the enumeration.
            m_OnBannerStateChange.Values.ToList().ForEachIfNotNull((listener) => listener.InvokeSafe(i_IsShown));
        }
    }

    private bool m_IsInit;

    /// <summary>
    /// Only this overload sets m_IsInit; calling the parameterless Init alone leaves the
    /// availability checks false and the show and hide calls inert outside the editor.
    /// </summary>
    public void Init(ref Dictionary<string, Action<bool>> i_OnBannerStateChange)
    {
        m_OnBannerStateChange = i_OnBannerStateChange;

        Init();
        m_IsInit = true;
    }

    public void Init()
    {
        HeyzapAds.SetGdprConsent(GDPRConsent);
        HeyzapAds.SetNetworkCallbackListener(networkCallbackListener);

        // In the editor the SDK is never started and no display listeners exist; the availability
        // checks return true there instead.
        if (!Application.isEditor)
        {
            HeyzapAds.Start(PublisherId, 0);
            HZIncentivizedAd.Fetch();

            HZInterstitialAd.SetDisplayListener(interstitialCallback);
            HZIncentivizedAd.SetDisplayListener(rewardCallback);
            HZBannerAd.SetDisplayListener(bannerCallback);
        }
    }

    public bool IsInterstitialAvailable()
    {
        // Returning true in the editor lets ad-gated flows run without the SDK.
        if (Application.isEditor) return true;

        return m_IsInit && HZInterstitialAd.IsAvailable();
    }

    public bool IsRewardVideoAvailable()
    {
        if (Application.isEditor) return true;

        return m_IsInit && HZIncentivizedAd.IsAvailable();
    }

    public void ShowBanner()
    {
        if (!Application.isEditor && m_IsInit)
        {
            HZBannerShowOptions showOptions = new HZBannerShowOptions();
            // The visibility flag is not set here; bannerCallback sets it when a loaded state
            // arrives.
            showOptions.Position = "bottom";
            HZBannerAd.ShowWithOptions(showOptions);
        }
    }

    public void HideBanner()
    {
        if (m_IsInit)
        {
            HZBannerAd.Hide();
            // bannerCallback never sets the flag to false, so hiding clears it here.
            IsBannerVisible = false;
        }
    }

    public void ShowInterstitial()
    {
        if (!Application.isEditor)
        {
            if (m_IsInit && HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
            }
            else
            {
                Managers.Instance.Global.Analytics.LogEvent("Ads-NoFill", "HeyZap Interstitial NoFill", m_Network);
            }
        }
    }

    public void ShowRewardVideo(Action<string> i_RewardVideoSuccess, Action i_RewardVideoStart = null, Action i_RewardVideoEnd = null)
    {
        if (!Application.isEditor)
        {
            if (m_IsInit && HZIncentivizedAd.IsAvailable())
            {
                m_RewardVideoCallback = i_RewardVideoSuccess;
                m_RewardVideoEnd = i_RewardVideoEnd;

                // Start runs before Show; the manager passes its audio-muting action here.
                i_RewardVideoStart.InvokeSafe();

                HZIncentivizedAd.Show();
            }
            else
            {
                Managers.Instance.Global.Analytics.LogEvent("Ads-NoFill", "HeyZap RewardVideo NoFill", m_Network);
                // Requests a new video after a no-fill so a later attempt can succeed.
                HZIncentivizedAd.Fetch();
            }
        }
    }

    private void networkCallbackListener(string i_Network, string i_Callback)
    {
        m_Network = i_Network;

        // The network name is updated on every callback, but only the "show" state logs a fill
        // event.
        if (i_Callback.Equals("show"))
        {
            Managers.Instance.Global.Analytics.LogEvent("Ads", "HeyZap-NetworkFill", m_Network);
        }
    }

    private void bannerCallback(string i_AdState, string i_AdTag)
    {
        // Both state names count as loaded; the first one flips visibility and notifies listeners.
        if (i_AdState.Equals("banner-loaded") || i_AdState.Equals("loaded"))
        {
            IsBannerVisible = true;
            UserDataManager.Instance.BanneradsShow();
        }

        if (i_AdState.Equals("click"))
        {
            UserDataManager.Instance.BanneradsClick();
        }

        if (i_AdState.Equals("banner-fetch_failed") || i_AdState.Equals("error"))
        {
            Managers.Instance.Global.Analytics.LogEvent("Ads-NoFill", "HeyZap Banner NoFill", m_Network);
        }
    }

    private void interstitialCallback(string i_AdState, string i_AdTag)
    {
        if (i_AdState.Equals("available"))
        {
            // Fires on every "available" state, so subscribers must unsubscribe themselves if they
            // want one call.
            OnInterstitialAvailable.InvokeSafe();
        }

        if (i_AdState.Equals("show"))
        {
            Managers.Instance.Global.Analytics.LogEvent("Ads", "HeyZap-Interstitial", m_Network);
            UserDataManager.Instance.FulladsShow();
        }

        if (i_AdState.Equals("hide"))
        {
            UserDataManager.Instance.FulladsFinish();
        }

        if (i_AdState.Equals("click"))
        {
            UserDataManager.Instance.FulladsClick();
        }

        if (i_AdState.Equals("failed"))
        {
        }

        if (i_AdState.Equals("fetch_failed"))
        {
            Managers.Instance.Global.Analytics.LogEvent("Ads-NoFill", "HeyZap Interstitial Fetch Failed", m_Network);
        }
    }

    private void rewardCallback(string i_AdState, string i_AdTag)
    {
        if (i_AdState.Equals("click"))
        {
            UserDataManager.Instance.VideoadsClick(i_AdTag);
        }

        if (i_AdState.Equals("incentivized_result_complete"))
        {
            // The counter is incremented before logging, so the logged total includes this video.
            Managers.Instance.Global.Storage.StorageData.TotalVideosWatched++;
            Managers.Instance.Global.Analytics.LogEvent("Ads", "HeyZap-RewardVideo", "TotalVideosWatched: " + Managers.Instance.Global.Storage.StorageData.TotalVideosWatched + " Network: " + m_Network);

            m_RewardVideoCallback.InvokeSafe(m_Network);
            // Only the success action is cleared; the end action also runs on an incomplete
            // result.
            m_RewardVideoCallback = null;
            m_RewardVideoEnd.InvokeSafe();

        }

        if (i_AdState.Equals("incentivized_result_incomplete"))
        {
            Managers.Instance.Global.Analytics.LogEvent("Ads", "HeyZap-RewardVideo-Incomplete", "TotalVideosWatched: " + Managers.Instance.Global.Storage.StorageData.TotalVideosWatched + " Network: " + m_Network);
            // An incomplete view runs only the end action, restoring state without granting a
            // reward.
            m_RewardVideoEnd.InvokeSafe();
        }
    }

    public void ShowTestSuite()
    {
        HeyzapAds.ShowMediationTestSuite();
    }
}
