/*
 * Subscribes handlers to the IronSource banner loaded and load-failed events when Start runs; the
 * handlers take no action.
 */
using UnityEngine;



public class IronSourceBanner
{
    public IronSourceBanner() { }


    public void Start()
    {
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
    }


    private void BannerAdLoadedEvent()
    {
    }

    private void BannerAdLoadFailedEvent(IronSourceError i_Error)
    {
    }
}
