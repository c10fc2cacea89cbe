// Stand-in for the ironSource ads SDK (global namespace, like the SDK): IronSource.Agent's calls raise the matching
// IronSourceEvents (load -> loaded/ready, show -> opened/shown/closed, rewarded video -> rewarded, then closed).
// The banner enums IronSourceBannerSize / IronSourceBannerPosition are the project's own (src/IronSource.cs, compiled
// after this assembly), so loadBanner takes them as System.Enum.
using System;
using System.Linq;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string OFFERWALL = "offerwall";
    public const string BANNER = "banner";
}

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int code, string description) { this.code = code; this.description = description; }

    public override string ToString() => $"{code} {description}";
}

public class IronSourcePlacement
{
    readonly string placementName, rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName; this.rewardName = rewardName; this.rewardAmount = rewardAmount;
    }

    internal string getPlacementName() => placementName;
    internal string getRewardName() => rewardName;
    internal int getRewardAmount() => rewardAmount;
}

public class IronSourceConfig
{
    static IronSourceConfig instance;

    public static IronSourceConfig Instance => instance ??= new IronSourceConfig();

    public void setClientSideCallbacks(bool status) => IronSource.Log("client side callbacks " + status);
}

public class IronSource
{
    static IronSource agent;
    string[] adUnits = new string[0];
    bool initialized, interstitialReady, bannerLoaded, rewardedVideoAvailable;

    public static IronSource Agent => agent ??= new IronSource();

    static IronSource() { Engine.WorldReset += () => agent = null; }

    internal static void Log(string message) => Debug.Log("[ironSource] " + message);

    static IronSourceError NotInitialized() => new IronSourceError(508, "init() was not called");

    public void setAdaptersDebug(bool enabled) => Log("adapters debug " + enabled);

    /// <summary>
    /// Init accepts any app key and raises rewarded availability inside this call; the real SDK
    /// initializes in the background, can fail on a bad key, and reports availability through
    /// events on later frames.
    /// </summary>
    public void init(string appKey, params string[] adUnits)
    {
        initialized = true;
        this.adUnits = adUnits;
        Log($"init {appKey}: {string.Join(", ", adUnits)}");
        if (adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO)) LoadRewardedVideo();
    }

    public void validateIntegration() =>
        Log(initialized ? "integration valid for " + string.Join(", ", adUnits) : "integration invalid: init() was not called");

    /// <summary>
    /// Only logs in this stub; the real SDK passes the pause state on to its native layer.
    /// </summary>
    public void onApplicationPause(bool isPaused) => Log(isPaused ? "application paused" : "application resumed");

    public void loadBanner(Enum size, Enum position)
    {
        if (!initialized) { Log("banner failed to load: " + NotInitialized()); IronSourceEvents.Raise.BannerLoadFailed(NotInitialized()); return; }
        bannerLoaded = true;
        Log($"banner loaded ({size}, {position})");
        IronSourceEvents.Raise.BannerLoaded();
    }

    public void displayBanner() => Log(bannerLoaded ? "banner displayed" : "no banner to display");
    public void hideBanner() => Log(bannerLoaded ? "banner hidden" : "no banner to hide");

    public void destroyBanner()
    {
        if (bannerLoaded) Log("banner destroyed");
        bannerLoaded = false;
    }

    public void loadInterstitial()
    {
        if (!initialized) { Log("interstitial failed to load: " + NotInitialized()); IronSourceEvents.Raise.InterstitialLoadFailed(NotInitialized()); return; }
        interstitialReady = true;
        Log("interstitial ready");
        IronSourceEvents.Raise.InterstitialReady();
    }

    public bool isInterstitialReady() => interstitialReady;

    /// <summary>
    /// Opened, shown and closed all fire inside this call here; with the real SDK they arrive
    /// later, and closed comes only once the user dismisses the ad.
    /// </summary>
    public void showInterstitial()
    {
        if (!interstitialReady) { Log("interstitial show failed: none loaded"); IronSourceEvents.Raise.InterstitialShowFailed(new IronSourceError(509, "No ads to show")); return; }
        interstitialReady = false;
        Log("interstitial shown");
        IronSourceEvents.Raise.InterstitialOpened();
        IronSourceEvents.Raise.InterstitialShowSucceeded();
        Log("interstitial closed");
        IronSourceEvents.Raise.InterstitialClosed();
    }

    public bool isRewardedVideoAvailable() => rewardedVideoAvailable;

    // The placement's reward is what the ironSource dashboard would configure for the default placement.
    public void showRewardedVideo()
    {
        if (!rewardedVideoAvailable) { Log("rewarded video show failed: none available"); IronSourceEvents.Raise.RewardedVideoShowFailed(new IronSourceError(509, "No ads to show")); return; }
        rewardedVideoAvailable = false;
        IronSourceEvents.Raise.RewardedVideoAvailabilityChanged(false);
        Log("rewarded video shown");
        IronSourceEvents.Raise.RewardedVideoOpened();
        IronSourceEvents.Raise.RewardedVideoStarted();
        IronSourceEvents.Raise.RewardedVideoEnded();
        IronSourcePlacement placement = new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1);
        Log($"rewarded: {placement.getRewardAmount()} {placement.getRewardName()} ({placement.getPlacementName()})");
        IronSourceEvents.Raise.RewardedVideoRewarded(placement);
        Log("rewarded video closed");
        IronSourceEvents.Raise.RewardedVideoClosed();
        LoadRewardedVideo();
    }

    // ironSource loads rewarded videos by itself after init and after each show.
    void LoadRewardedVideo()
    {
        rewardedVideoAvailable = true;
        Log("rewarded video available");
        IronSourceEvents.Raise.RewardedVideoAvailabilityChanged(true);
    }
}

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;

    /// <summary>
    /// Raise has no method for the clicked or interstitial-rewarded events, so this stub never
    /// fires them; the real SDK fires clicked when the user taps the ad.
    /// </summary>
    public static event Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent,
        onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent, onInterstitialAdRewardedEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;

    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent,
        onRewardedVideoAdEndedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    static IronSourceEvents()
    {
        Engine.WorldReset += () =>
        {
            onBannerAdLoadedEvent = null; onBannerAdLoadFailedEvent = null;
            onInterstitialAdReadyEvent = onInterstitialAdShowSucceededEvent = onInterstitialAdClickedEvent =
                onInterstitialAdOpenedEvent = onInterstitialAdClosedEvent = onInterstitialAdRewardedEvent = null;
            onInterstitialAdLoadFailedEvent = onInterstitialAdShowFailedEvent = null;
            onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
            onRewardedVideoAvailabilityChangedEvent = null; onRewardedVideoAdRewardedEvent = null; onRewardedVideoAdShowFailedEvent = null;
        };
    }

    // The agent raises the events through this (C# events can only be invoked by their declaring class).
    internal static class Raise
    {
        internal static void BannerLoaded() => onBannerAdLoadedEvent?.Invoke();
        internal static void BannerLoadFailed(IronSourceError e) => onBannerAdLoadFailedEvent?.Invoke(e);
        internal static void InterstitialReady() => onInterstitialAdReadyEvent?.Invoke();
        internal static void InterstitialLoadFailed(IronSourceError e) => onInterstitialAdLoadFailedEvent?.Invoke(e);
        internal static void InterstitialOpened() => onInterstitialAdOpenedEvent?.Invoke();
        internal static void InterstitialShowSucceeded() => onInterstitialAdShowSucceededEvent?.Invoke();
        internal static void InterstitialShowFailed(IronSourceError e) => onInterstitialAdShowFailedEvent?.Invoke(e);
        internal static void InterstitialClosed() => onInterstitialAdClosedEvent?.Invoke();
        internal static void RewardedVideoAvailabilityChanged(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
        internal static void RewardedVideoOpened() => onRewardedVideoAdOpenedEvent?.Invoke();
        internal static void RewardedVideoStarted() => onRewardedVideoAdStartedEvent?.Invoke();
        internal static void RewardedVideoEnded() => onRewardedVideoAdEndedEvent?.Invoke();
        internal static void RewardedVideoRewarded(IronSourcePlacement p) => onRewardedVideoAdRewardedEvent?.Invoke(p);
        internal static void RewardedVideoShowFailed(IronSourceError e) => onRewardedVideoAdShowFailedEvent?.Invoke(e);
        internal static void RewardedVideoClosed() => onRewardedVideoAdClosedEvent?.Invoke();
    }
}
