/*
 * Subscribes eight handlers to the static IronSource interstitial events (ready, load failure,
 * show success and failure, click, open, close, reward) when Start runs. The handler bodies are
 * empty, so subscribing has no effect yet beyond keeping the handlers attached.
 */
using UnityEngine;



public class IronSourceInterstitial
{
    public IronSourceInterstitial() { }


    /// <summary>
    /// Each call adds another subscription to every event, so calling Start twice makes each
    /// handler run twice.
    /// </summary>
    public void Start()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;
    }

    private void InterstitialAdLoadFailedEvent(IronSourceError i_Error)
    {
    }

    private void InterstitialAdShowSucceededEvent()
    {
        
    }

    private void InterstitialAdShowFailedEvent(IronSourceError i_Error)
    {
    }

    private void InterstitialAdClickedEvent()
    {
    }

    private void InterstitialAdClosedEvent()
    {
    }

    private void InterstitialAdReadyEvent()
    {
    }

    private void InterstitialAdOpenedEvent()
    {
    }

    private void InterstitialAdRewardedEvent()
    {
    }
}
