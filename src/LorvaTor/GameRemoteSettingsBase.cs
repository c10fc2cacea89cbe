/*
 * Exposes game settings that pair an inspector-edited default with a value read from Unity Remote
 * Settings. Each setting has a serialized default field and a read-only property in the same named
 * horizontal group, so the inspector shows the default and the live value side by side. Each
 * getter passes its own name as the key to GetRemoteBoolValue or GetRemoteIntValue. Those helpers
 * read the remote store only after RemoteSettingsManager has recorded a server update in its
 * static flag, and return the default otherwise.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using static UnityEngine.RemoteSettings;

namespace LorvaTor
{
    public class GameRemoteSettingsBase
    {
        /// <summary>
        /// Only this first group carries a title, and its padded "Default | Remote" caption heads
        /// the two columns; the 60 is the width of the default field's cell in each group.
        /// </summary>
        [HorizontalGroup("IsDebugEnabled", 60, Title = "                               Default | Remote")]
        [LabelText("IsDebugEnabled")]
        [OdinSerialize]
        private bool m_IsDebugEnabledDefault;
        [HorizontalGroup("IsAdsDebugEnabled", 60)]
        [LabelText("IsAdsDebugEnabled")]
        [OdinSerialize]
        private bool m_IsAdsDebugEnabledDefault;
        [HorizontalGroup("IsFPSVisible", 60)]
        [LabelText("IsFPSVisible")]
        [OdinSerialize]
        private bool m_IsFPSVisibleDefault;
        [HorizontalGroup("IsInterstitialEnabled", 60)]
        [LabelText("IsInterstitialEnabled")]
        [OdinSerialize]
        private bool m_IsInterstitialEnabledDefault;
        [HorizontalGroup("IsBannerEnabled", 60)]
        [LabelText("IsBannerEnabled")]
        [OdinSerialize]
        private bool m_IsBannerEnabledDefault;
        [HorizontalGroup("IsVideosEnabled", 60)]
        [LabelText("IsVideosEnabled")]
        [OdinSerialize]
        private bool m_IsVideosEnabledDefault;
        [HorizontalGroup("IsUnityAdsEnabled", 60)]
        [LabelText("IsUnityAdsEnabled")]
        [OdinSerialize]
        private bool m_IsUnityAdsEnabledDefault;
        [HorizontalGroup("IsContinueAllowed", 60)]
        [LabelText("IsContinueAllowed")]
        [OdinSerialize]
        private bool m_IsContinueAllowedDefault;
        [HorizontalGroup("IsShowInterstitialOnLaunch", 60)]
        [LabelText("IsShowInterstitialOnLaunch")]
        [OdinSerialize]
        private bool m_IsShowInterstitialOnLaunch;

        [HorizontalGroup("UnityIdAndroid", 60)]
        [LabelText("UnityIdAndroid")]
        [OdinSerialize]
        private int m_UnityIdAndroid;
        [HorizontalGroup("UnityIdIOS", 60)]
        [LabelText("UnityIdIOS")]
        [OdinSerialize]
        private int m_UnityIdIOS;

        [HorizontalGroup("InterstitialGameOverCounter", 60)]
        [LabelText("InterstitialGameOverCounter")]
        [OdinSerialize]
        private int m_InterstitialGameOverCounter = 6;

        /// <summary>
        /// It uses the same group id as its default field, which puts both in one row. The getter
        /// runs on every read and caches nothing, so it follows the static flag and the remote
        /// store as soon as either changes.
        /// </summary>
        [HorizontalGroup("IsDebugEnabled")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public bool IsDebugEnabled { get { return GetRemoteBoolValue("IsDebugEnabled", m_IsDebugEnabledDefault); } }

        [HorizontalGroup("IsAdsDebugEnabled")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public bool IsAdsDebugEnabled { get { return GetRemoteBoolValue("IsAdsDebugEnabled", m_IsAdsDebugEnabledDefault); } }

        [HorizontalGroup("IsFPSVisible")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public bool IsFPSVisible { get { return GetRemoteBoolValue("IsFPSVisible", m_IsFPSVisibleDefault); } }

        [HorizontalGroup("IsInterstitialEnabled")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public bool IsInterstitialEnabled { get { return GetRemoteBoolValue("IsInterstitialEnabled", m_IsInterstitialEnabledDefault); } }

        [HorizontalGroup("IsBannerEnabled")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public bool IsBannerEnabled { get { return GetRemoteBoolValue("IsBannerEnabled", m_IsBannerEnabledDefault); } }

        [HorizontalGroup("IsVideosEnabled")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public bool IsVideosEnabled { get { return GetRemoteBoolValue("IsVideosEnabled", m_IsVideosEnabledDefault); } }

        [HorizontalGroup("IsUnityAdsEnabled")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public bool IsUnityAdsEnabled { get { return GetRemoteBoolValue("IsUnityAdsEnabled", m_IsUnityAdsEnabledDefault); } }

        [HorizontalGroup("IsContinueAllowed")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public bool IsContinueAllowed { get { return GetRemoteBoolValue("IsContinueAllowed", m_IsContinueAllowedDefault); } }

        [HorizontalGroup("IsShowInterstitialOnLaunch")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public bool IsShowInterstitialOnLaunch { get { return GetRemoteBoolValue("IsShowInterstitialOnLaunch", m_IsShowInterstitialOnLaunch); } }

        [HorizontalGroup("InterstitialGameOverCounter")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public int InterstitialGameOverCounter { get { return GetRemoteIntValue("InterstitialGameOverCounter", m_InterstitialGameOverCounter); } }

        [HorizontalGroup("UnityIdAndroid")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public int UnityIdAndroid { get { return GetRemoteIntValue("UnityIdAndroid", m_UnityIdAndroid); } }

        [HorizontalGroup("UnityIdIOS")]
        [HideLabel]
        [ReadOnly, ShowInInspector]
        public int UnityIdIOS { get { return GetRemoteIntValue("UnityIdIOS", m_UnityIdIOS); } }

        /// <summary>
        /// The key must match the dashboard key exactly. If s_WasLastUpdatedFromServer is false,
        /// the default comes back even when the store holds another value; if true, GetBool returns
        /// the stored value, or the default when the key is absent.
        /// </summary>
        protected bool GetRemoteBoolValue(string i_Key, bool i_DefaultValue)
        {
            return RemoteSettingsManager.s_WasLastUpdatedFromServer ? GetBool(i_Key, i_DefaultValue) : i_DefaultValue;
        }

        /// <summary>
        /// Example with the counter, default 6 and remote value 3: before a server update this
        /// returns 6 and after one it returns 3; if the server lacks the key, it still returns 6.
        /// </summary>
        protected int GetRemoteIntValue(string i_Key, int i_DefaultValue)
        {
            return RemoteSettingsManager.s_WasLastUpdatedFromServer ? GetInt(i_Key, i_DefaultValue) : i_DefaultValue;
        }

    }
}
