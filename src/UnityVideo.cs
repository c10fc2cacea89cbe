using System;
using LorvaTor;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityVideo
{
	private Action<string> m_RewardVideoSuccess;

	private Action m_RewardVideoEnd;

	private string m_PlaceIdAndroid;

	private string m_PlaceIdIOS;

	private string m_PlacementId;

	private string m_GameId;


	public UnityVideo()
	{
	}

	/// <summary>
	/// Initialize gets the iOS id on iOS builds and the Android id elsewhere.
	/// </summary>
	public void Init(string i_PlaceIDAndroid,string i_PlaceIDIos, string i_PlacementId = "rewardedVideo")
	{
		m_PlaceIdAndroid = i_PlaceIDAndroid;
		m_PlaceIdIOS = i_PlaceIDIos;

		m_PlacementId = i_PlacementId;

#if UNITY_IOS
		m_GameId = m_PlaceIdIOS;
#else
		m_GameId = m_PlaceIdAndroid;
#endif

		Advertisement.Initialize(m_GameId);
	}

	public void ShowReward(Action<string> i_RewardVideoSuccess, Action i_RewardVideoStart = null, Action i_RewardVideoEnd = null)
	{
		if (IsRewardVideoAvailable())
		{
			m_RewardVideoSuccess = i_RewardVideoSuccess;
			m_RewardVideoEnd = i_RewardVideoEnd;
			// The result callback carries the outcome, so success and end are kept in fields until
			// it fires.
			var options = new ShowOptions { resultCallback = HandleShowResult };

			// Start runs before showing so audio is muted first.
			i_RewardVideoStart.InvokeSafe();

			if (Application.isEditor)
			{
				// The editor skips the ad and treats it as finished, granting the reward.
				HandleShowResult(ShowResult.Finished);
			}
			else
			{
				Advertisement.Show(m_PlacementId, options);
			}
		}
	}

	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			Managers.Instance.Global.Storage.StorageData.TotalVideosWatched++;
			Managers.Instance.Global.Analytics.LogEvent("Ads", "UnityAds", "VideoRewarded");

			m_RewardVideoSuccess.InvokeSafe("UnityAds");
			// Cleared so only one reward is granted per show; the end action runs on every
			// outcome.
			m_RewardVideoSuccess = null;
		}
		else if (result == ShowResult.Skipped)
		{
			Managers.Instance.Global.Analytics.LogEvent("Ads", "UnityAds", "VideoClosed");

		}
		else if (result == ShowResult.Failed)
		{
			Managers.Instance.Global.Analytics.LogEvent("Ads", "UnityAds", "VideoFailedToLoad");
		}

		m_RewardVideoEnd.InvokeSafe();
	}

	public bool IsRewardVideoAvailable()
	{
		// Requires both initialisation and a ready ad; false until the SDK finishes initialising.
		return Advertisement.isInitialized && Advertisement.IsReady(m_PlacementId);
	}
}
