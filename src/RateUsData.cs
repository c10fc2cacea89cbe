/*
 * Shows a rate prompt once counted game starts reach GameStartCountToShow, unless a PlayerPrefs
 * flag says the player rated; Init must run first to hook the counter.
 */
using System;
using UnityEngine;

[Serializable]
public class RateUsData
{
    private const string k_PlayerPrefKeyShowRate = "RateUsData.ShowRateUs";
    
    public int GameStartCountToShow;

    private int m_GameStartCount;
    
    public RateUsData()
    {
        
    }
    
    public void Init()
    {
        m_GameStartCount = 0;
        
        MKGameDataManager.Instance.GameStartListeners += gameStartCallback;
    }

    public void RateUsAction(bool i_IsRateUs)
    {
        if (i_IsRateUs)
        {
            PlayerPrefs.SetInt(k_PlayerPrefKeyShowRate, 0);
        }
        
        // Declining also hides the prompt: with GameStartCountToShow 3, about 10002 more starts
        // are needed unless Init resets the count.
        m_GameStartCount = -9999;
    }

    public bool IsShowRateUs()
    {
        // A missing key reads as 1, so the prompt is allowed until the player rates.
        return m_GameStartCount >= GameStartCountToShow && PlayerPrefs.GetInt(k_PlayerPrefKeyShowRate, 1) == 1;
    }

    private void gameStartCallback()
    {
        m_GameStartCount++;
    }
}
