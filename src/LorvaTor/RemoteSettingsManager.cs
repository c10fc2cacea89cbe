/*
 * Tracks Unity Remote Settings fetches and forwards each outcome to LifeCycleManager as a server
 * update or a timeout. OnInit_AppLaunch starts a timer, and a Completed event cancels it. That
 * event then reports the server data, or reports a timeout at once when the fetch did not reach
 * the server. If the timer fires first, a timeout is reported and a new fetch is forced, so
 * listeners may see a server update after the timeout. The static s_WasLastUpdatedFromServer flag
 * set here decides whether GameRemoteSettingsBase reads remote values or its defaults.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System;
using UnityEngine;

namespace LorvaTor
{
    [ExecutionOrder(-1900)]
    public class RemoteSettingsManager : LifeCycleAttacher, IRemoteSettingsEvents, IInitializationEvents
    {
        [PropertyOrder(-2)]
        [HideLabel]
        [TitleAttribute("Unity RemoteSettings URL")]
        public string URL = "https://operate.dashboard.unity3d.com/organizations/YOUR_ORGANIZATION_ID/projects/YOUR_PROJECT_ID/analytics/remote_settings";

        [PropertyOrder(0)]
        [TitleAttribute("Game RemoteSettings")]
        public int RemoteSettingsTimeoutSeconds = 12;

        /// <summary>
        /// Remote settings pocket, holds all last fetch data
        /// </summary>
        [PropertyOrder(1)]
        [OdinSerialize]
        [SerializeField]
        public GameRemoteSettings GameRemoteSettings = new GameRemoteSettings();
        [ReadOnly, ShowInInspector]
        private bool m_IsStartWithTimeoutEnabled = true;
        /// <summary>
        /// Static, and read by every GameRemoteSettingsBase getter; it holds the latest Completed
        /// result, so a later fetch that misses the server switches all getters back to their
        /// defaults.
        /// </summary>
        public static bool s_WasLastUpdatedFromServer = false;

        protected override int GetExecutionOrder()
        {
            return -1900;
        }

        [Button]
        [PropertyOrder(-1)]
        public void OpenUnityRemoteSettingsURL()
        {
            Application.OpenURL(URL);
        }


        /// <summary>
        /// Build unity console string to debug all last updated variables
        /// </summary>
        public string RemoteState
        {
            get
            {
                return String.Format(@"
                      IsDebugEnabled: {0} 
                      IsAdsDebugEnabled: {1} 
                      IsBannerEnabled: {2} 
                      IsInterstitialEnabled: {3} 
                      IsVideosEnabled: {4} 
                      IsUnityAdsEnabled: {5}
                      IsShowInterstitialOnLaunch: {6}
                      InterstitialGameOverCounter: {7}",
                      GameRemoteSettings.IsDebugEnabled,
                      GameRemoteSettings.IsAdsDebugEnabled,
                      GameRemoteSettings.IsBannerEnabled,
                      GameRemoteSettings.IsInterstitialEnabled,
                      GameRemoteSettings.IsVideosEnabled,
                      GameRemoteSettings.IsUnityAdsEnabled,
                      GameRemoteSettings.IsShowInterstitialOnLaunch,
                      GameRemoteSettings.InterstitialGameOverCounter);
            }
        }

        public virtual void OnInit_AppLaunch()
        {
            // The int seconds become Invoke's float delay; the first Completed event cancels this
            // timer.
            Invoke(nameof(StartWithTimeout), RemoteSettingsTimeoutSeconds);
        }

        public virtual void OnInit_Init()
        {
        }

        public override void OnEnable()
        {
            base.OnEnable();
            // Subscribing here and removing the handler in OnDisable means only an enabled manager
            // receives fetch results.
            RemoteSettings.Completed += RemoteSettings_Completed;
        }

        public override void OnDisable()
        {
            base.OnDisable();
            RemoteSettings.Completed -= RemoteSettings_Completed;
        }

        private void StartWithTimeout()
        {
            if (m_IsStartWithTimeoutEnabled)
            {
                onRemoteSettingsTimeout(GameRemoteSettings);
            }
        }

        private void RemoteSettings_Completed(bool i_WasUpdatedFromServer, bool i_SettingsChanged, int i_ServerResponse)
        {
            // Set before anything is broadcast, so listeners that read GameRemoteSettings in the
            // callback already get remote values.
            s_WasLastUpdatedFromServer = i_WasUpdatedFromServer;

            CancelInvoke(nameof(StartWithTimeout));

            if (i_WasUpdatedFromServer)
            {
                onRemoteSettingsUpdate(GameRemoteSettings);
            }
            else
            {
                // No server data, as when offline: listeners get the cached values as a timeout at
                // once, instead of nothing now that the timeout is cancelled.
                StartWithTimeout();
            }
        }

        private void onRemoteSettingsUpdate(GameRemoteSettings i_GameRemoteSettings)
        {
            m_IsStartWithTimeoutEnabled = false;
            OnRemote_SettingsUpdate(i_GameRemoteSettings, RemoteSettingsUpdateState.ServerUpdate);
        }

        private void onRemoteSettingsTimeout(GameRemoteSettings i_GameRemoteSettings)
        {
            m_IsStartWithTimeoutEnabled = false;
            // Asks Unity to fetch again; its Completed result can still arrive and report a server
            // update after this timeout.
            RemoteSettings.ForceUpdate();
            OnRemote_SettingsUpdate(i_GameRemoteSettings, RemoteSettingsUpdateState.Timeout);
        }

        public void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_RemoteState)
        {
            // With no LifeCycleManager instance, the notification is dropped.
            LifeCycleManager.Instance?.OnRemote_SettingsUpdate(i_GameRemoteSettings, i_RemoteState);
        }
    }
}
