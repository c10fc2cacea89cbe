/*
 * Coordinates HeyZap and Unity Ads for one game object. Initialization waits for a remote-settings
 * update; InitMediation runs once, choosing Unity ids from remote settings with GameSettings as
 * fallback, then schedules LateStart 1.5 s later. LateStart shows the banner and can hook a
 * one-time interstitial for launch. Rewarded videos try HeyZap first and Unity second, muting
 * playing audio during the ad.
 */
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LorvaTor
{
    public class AdsMediationManagerBase : LifeCycleAttacher, IRemoteSettingsEvents
    {
        [Title("GDPR")]
        public bool GDPRConsent = true;

        [Title("Mediation Networks")]
        public HeyZapMediation HeyZapMediation = new HeyZapMediation();

        public UnityVideo UnityVideo = new UnityVideo();

        [ShowInInspector]
        GameRemoteSettings m_GameRemoteSettings => RemoteSettingsManager.GameRemoteSettings;

        [Title("Debug")]
        public GameObject DebugButtons;

        Action m_RewardVideoCallback;

        string m_Network;

        public bool IsBannerVisible => HeyZapMediation != null ? HeyZapMediation.IsBannerVisible : false;

        /// <summary>
        /// Passed by ref to HeyZapMediation.Init, which keeps this same instance; listeners added
        /// here by key receive banner visibility changes.
        /// </summary>
        public Dictionary<string, Action<bool>> OnBannerStateChange = new Dictionary<string, Action<bool>>();

        bool m_IsInit;

        bool m_IsInterstitialWaitingToShow;

        int m_TestSuiteDebugCounterClick;


        protected override int GetExecutionOrder()
        {
            return -1800;
        }

        protected virtual void OnAdsMediationInitialized() { }

        public virtual void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_UpdateState)
        {
            // Every settings update goes to InitMediation, whose m_IsInit guard lets only the
            // first one initialize.
            onRemoteSettingsReady(i_GameRemoteSettings);
        }

        private void onRemoteSettingsReady(GameRemoteSettings i_GameRemoteSettings)
        {
            m_GameRemoteSettings.ShowDebugErrorIfNull(name, "onRemoteSettingsReady", nameof(m_GameRemoteSettings));
            InitMediation();
        }

        public void InitMediation()
        {
            if (!m_IsInit)
            {
                m_IsInit = true;

                // A remote id of 0 means unset and falls back to GameSettings; for example, remote
                // 0 uses the GameSettings string, while remote 12345 yields "12345".
                string unityIdAndroid = m_GameRemoteSettings.UnityIdAndroid != 0 ?
                                        m_GameRemoteSettings.UnityIdAndroid.ToString() :
                                        GameSettings.Instance.AdsMediation.UnityIDAndroid;

                string unityIdIOS = m_GameRemoteSettings.UnityIdIOS != 0 ?
                                    m_GameRemoteSettings.UnityIdIOS.ToString() :
                                    GameSettings.Instance.AdsMediation.UnityIDIOS;

                HeyZapMediation.Init(ref OnBannerStateChange);
                UnityVideo.Init(unityIdAndroid, unityIdIOS, "rewardedVideo");
                OnAdsMediationInitialized();

                // Invoke finds LateStart by its name string, so renaming the method stops it from
                // being called.
                Invoke("LateStart", 1.5f);
            }
        }

        private void LateStart()
        {
            if (m_GameRemoteSettings.IsBannerEnabled)
            {
                ShowBanner();
            }

            if (m_GameRemoteSettings.IsInterstitialEnabled)
            {
            }

            if (m_GameRemoteSettings.IsShowInterstitialOnLaunch)
            {
                // Waits for HeyZap to report an interstitial instead of showing now, since one may
                // not be loaded yet.
                HeyZapMediation.OnInterstitialAvailable += showInterstitialOnFirstLaunch;
            }
        }

        private void showInterstitialOnFirstLaunch()
        {
            // Unsubscribing first means repeated "available" states show at most one launch
            // interstitial.
            HeyZapMediation.OnInterstitialAvailable -= showInterstitialOnFirstLaunch;
            ShowInterstitial();
        }

        public void ShowBanner()
        {
            // The remote flag is checked again here, so direct callers also respect a disabled
            // banner.
            if (m_GameRemoteSettings.IsBannerEnabled)
            {
                HeyZapMediation.ShowBanner();
            }
        }

        public void HideBanner()
        {
            HeyZapMediation.HideBanner();
        }

        public void ShowInterstitial()
        {
            if (m_GameRemoteSettings.IsInterstitialEnabled)
            {
                if (IsInterstitialLoaded())
                {
                    m_IsInterstitialWaitingToShow = false;
                    HeyZapMediation.ShowInterstitial();
                }
                else
                {
                    m_IsInterstitialWaitingToShow = true;
                }
            }
        }

        public void ShowRewardVideo()
        {
            ShowRewardVideo(null);
        }

        public void ShowRewardVideo(Action<string> i_RewardVideoSuccess, Action i_RewardVideoStart = null, Action i_RewardVideoEnd = null)
        {
            // Only sources playing and unmuted at call time are captured, so sources muted already
            // stay muted afterwards.
            AudioSource[] audioSources = FindObjectsOfType<AudioSource>().Where(x => x.isPlaying && !x.mute).ToArray();

            Action startWithAudioMuted = () => {
                foreach (AudioSource audioSource in audioSources)
                {
                    audioSource.mute = true;
                }

                i_RewardVideoStart.InvokeSafe();
            };

            Action endWithAudioRestored = () => {
                foreach (AudioSource audioSource in audioSources)
                {
                    audioSource.mute = false;
                }


                i_RewardVideoEnd.InvokeSafe();
            };

            // The editor runs start, success with network "None", then end, all synchronously and
            // with no ad.
            if (Application.isEditor)
            {
                startWithAudioMuted.InvokeSafe();
                i_RewardVideoSuccess.InvokeSafe("None");
                endWithAudioRestored.InvokeSafe();
                return;
            }

            // When videos are disabled or neither network has a video, none of the start, success
            // or end actions run.
            if (m_GameRemoteSettings.IsVideosEnabled)
            {
                if (HeyZapMediation.IsRewardVideoAvailable())
                {
                    HeyZapMediation.ShowRewardVideo(i_RewardVideoSuccess, startWithAudioMuted, endWithAudioRestored);
                }
                else if (UnityVideo.IsRewardVideoAvailable())
                {
                    UnityVideo.ShowReward(i_RewardVideoSuccess, startWithAudioMuted, endWithAudioRestored);
                }
                else
                {
                    AnalyticsManager.LogEvent("Ads-NoFill", "HeyZap + UnityAds RewardVideo NoFill");
                }
            }

        }

        public void RequestBanner()
        {
        }

        public void RequestInterstital()
        {
        }

        public bool IsInterstitialLoaded()
        {
            return HeyZapMediation.IsInterstitialAvailable();
        }

        public bool IsRewardVideoLoaded()
        {
            return HeyZapMediation.IsRewardVideoAvailable() || UnityVideo.IsRewardVideoAvailable();
        }

        public void ShowTestSuite()
        {
            HeyZapMediation.ShowTestSuite();
        }

        public void ShowTestSuiteDebugClick()
        {
            m_TestSuiteDebugCounterClick++;

            // Reset happens only when debug is allowed; otherwise the count keeps rising and each
            // further click from the fifth on checks again.
            if (m_TestSuiteDebugCounterClick >= 5)
            {
                if (RemoteSettingsManager.GameRemoteSettings.IsAdsDebugEnabled || Application.isEditor)
                {
                    DebugButtons.SetActive(true);
                    m_TestSuiteDebugCounterClick = 0;
                    AnalyticsManager.LogEvent("Test", "ShowingAdsDebugButtons");
                }
            }
        }

        [Button]
        public void ToggleBannerVisiblityDebug()
        {
            // Changes only the flag and notifies listeners; the SDK banner itself is not shown or
            // hidden.
            HeyZapMediation.IsBannerVisible = !HeyZapMediation.IsBannerVisible;
        }
    }
}
