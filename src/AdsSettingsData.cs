using System;
using UnityEngine;

#region Public Data Class
/// <summary>
/// Keeps, in PlayerPrefs, how many reward videos and interstitials the player has watched to the
/// end and when the last of each finished (UTC).
/// </summary>
[System.Serializable]
public class AdsSettingsData
{
    #region Private Constants
    private const string k_PlayerPrefRewardCount = "AdsSettingsData.RewardAdsCount";
    private const string k_PlayerPrefRewardTime = "AdsSettingsData.RewardAdsTime";
    private const string k_PlayerPrefInterstitialCount = "AdsSettingsData.InterstitialAdsCount";
    private const string k_PlayerPrefInterstitialTime = "AdsSettingsData.InterstitialAdsTime";
    #endregion Private Constants

    #region Public Methods
    /// <summary>
    /// Called when a reward video has been watched to the end.
    /// </summary>
    public void UpdateRewardAdsData()
    {
        updateAdsData(k_PlayerPrefRewardCount, k_PlayerPrefRewardTime);
    }

    /// <summary>
    /// Called when an interstitial has been watched to the end.
    /// </summary>
    public void UpdateInterstitialAdsData()
    {
        updateAdsData(k_PlayerPrefInterstitialCount, k_PlayerPrefInterstitialTime);
    }
    #endregion Public Methods

    #region Private Methods
    private void updateAdsData(string i_CountKey, string i_TimeKey)
    {
        PlayerPrefs.SetInt(i_CountKey, PlayerPrefs.GetInt(i_CountKey, 0) + 1);
        PlayerPrefs.SetString(i_TimeKey, DateTime.UtcNow.ToString("o"));
    }
    #endregion Private Methods
}
#endregion Public Data Class
