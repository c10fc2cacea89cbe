/*
 * Constructing this object configures and starts IronSource at once. Init turns on client-side
 * callbacks and adapter debugging, creates the banner, interstitial and rewarded-video wrappers
 * and subscribes their handlers. Only after that does it initialize the agent with four ad units,
 * request an interstitial, validate the integration and load a bottom banner.
 */
using UnityEngine;




using UnityEngine.SceneManagement;

public class IronSourceMediation
{


    public IronSourceMediation()
    {
        Init();
    }

    public string Name { get { return "IronSourceRewardVideo"; } }

    public IronSourceBanner Banner;


    public IronSourceInterstitial Interstitial;


    public IronSourceRewardVideo RewardVideo;


    public GameObject IronSourceEventsPrefab;

    public const string IronSourceAndroidID = "YOUR_IRONSOURCE_APP_KEY";

    private void Init()
    {
        IronSourceConfig.Instance.setClientSideCallbacks(true);

        IronSource.Agent.setAdaptersDebug(true);

        Banner = new IronSourceBanner();
        Interstitial = new IronSourceInterstitial();
        RewardVideo = new IronSourceRewardVideo();

        // Handlers are subscribed before Agent.init, so events raised during initialization find
        // them attached.
        Banner.Start();
        Interstitial.Start();
        RewardVideo.Start();


        IronSource.Agent.init(IronSourceAndroidID, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.OFFERWALL, IronSourceAdUnits.BANNER);

        IronSource.Agent.loadInterstitial();
        Test();
    }


    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    public void Test()
    {

        IronSource.Agent.validateIntegration();
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    public void RequestBanner()
    {
        // The existing banner is destroyed before loading, so a fresh banner replaces it rather
        // than stacking.
        IronSource.Agent.destroyBanner();
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    public void HideBanner()
    {
        IronSource.Agent.hideBanner();
    }

    public void ShowBanner()
    {
        IronSource.Agent.displayBanner();
    }

    public void RequestInterstitial()
    {
        IronSource.Agent.loadInterstitial();
    }

    public void ShowInterstitial()
    {
        // When nothing is ready, no ad is shown and no new load is requested.
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
    }

    public void ShowRewardVideo()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
    }
}
