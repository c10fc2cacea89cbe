/*
 * Declares the ad test actions a debug button can trigger: a test suite, banner and interstitial
 * requests and display, reward videos with or without a callback, load checks and an FPS toggle.
 */
using UnityEngine;

interface IAdDebugButton
{
    void ShowTestSuite();

    void RequestBanner();

    void ShowBanner();

    void HideBanner();

    void RequestInterstital();

    void ShowInterstitial();

    void ShowRewardVideo();

    void ShowRewardVideo(System.Action<string> i_RewardCallback);

    bool IsInterstitialLoaded();

    bool IsRewardVideoLoaded();

    void ToggleFPS();
}
