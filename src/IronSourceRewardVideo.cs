using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Subscribes to ironSource rewarded video events; none of the handlers grants a reward or restores
/// audio.
/// </summary>
public class IronSourceRewardVideo
{
    public IronSourceRewardVideo() { }


    public string Name { get { return "IronSourceRewardVideo"; } }

    /// <summary>
    /// Returns the calling member's name, filled in by the compiler through CallerMemberName.
    /// </summary>
    public string FuncName([CallerMemberName]string i_FuncName = "")
    {
        return i_FuncName;
    }


    public void Start()
    {
        // Handlers add again on each Start call and are never removed.
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }


    private void RewardedVideoAdOpenedEvent()
    {
    }
    private void RewardedVideoAdClosedEvent()
    {
    }
    private void RewardedVideoAvailabilityChangedEvent(bool i_Available)
    {
    }
    // Invoked when the RewardedVideo ad view has started playing
    private void RewardedVideoAdStartedEvent()
    {
    }
    // Invoked when the RewardedVideo ad view has ended playing
    private void RewardedVideoAdEndedEvent()
    {
    }
    // Invoked when the user completed the video and should be rewarded. 
    // If using server-to-server callbacks you may ignore this events and wait for the callback from the ironSource server.
    private void RewardedVideoAdRewardedEvent(IronSourcePlacement i_Placement)
    {
    }
    // Indicates that the RewardedVideo failed to show.
    private void RewardedVideoAdShowFailedEvent(IronSourceError i_Error)
    {
    }
}
