using System;
using System.Collections.Generic;
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;

/// <summary>
/// App-wide settings asset: about/store links, general flags, the additive main scene and the ad
/// network ids.
/// </summary>
[GlobalConfig("Resources/GameSettings", UseAsset = true)]
public class GameSettings : GlobalConfig<GameSettings>
{
    [Serializable]
    public class AboutSettings
    {
        public Sprite WebsiteSprite;
        public string WebsiteLink;
        public string GooglePlayId;
        public string AppStoreId;
        /// <summary>
        /// The studio's other games, shown as cross-promotion store buttons.
        /// </summary>
        public List<StoreApp> PelteNixList = new List<StoreApp>();

        /// <summary>
        /// Opens this game's own store page.
        /// </summary>
        public void OpenAppStoreURL()
        {
            Utils.OpenUrlStore(GooglePlayId, AppStoreId);
        }
    }

    [Serializable]
    public class StoreApp
    {
        public string Name;
        public Sprite Sprite;
        public string AndroidStoreId;
        public string iOSStoreId;
    }

    [Serializable]
    public class GeneralSettings
    {
        public string GameName;
        /// <summary>
        /// Editor only: true uses the SDK mediator, false the project mediator (builds always use
        /// the SDK one).
        /// </summary>
        public bool IsMediatorSDKEnabled;
    }

    [Serializable]
    public class SceneSelectionSettings
    {
        /// <summary>
        /// Name of the main scene loaded additively over the bootstrap scene.
        /// </summary>
        public string AdditiveScene;
    }

    [Serializable]
    public class AdsMediationSettings
    {
        public string UnityIDAndroid;
        public string UnityIDIOS;
        public string HeyZapID;
    }

    public AboutSettings About = new AboutSettings();
    public GeneralSettings General = new GeneralSettings();
    public SceneSelectionSettings SceneSelection = new SceneSelectionSettings();
    public AdsMediationSettings AdsMediation = new AdsMediationSettings();
}
