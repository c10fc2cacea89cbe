using UnityEngine;

/// <summary>
/// The player's coin total, kept in PlayerPrefs.
/// </summary>
public class MKCoinManager : MKSingletonMB<MKCoinManager>
{
	/// <summary>
	/// Changing this key loses the saved coins.
	/// </summary>
	private const string k_PlayerPrefCoinCount = "MKCoinManager.CoinCount";

	public delegate void CoinPickUpListener(int i_CoinCount, int i_CoinAdd);

	public event CoinPickUpListener CoinPickUpListeners = (int a, int b) => { };

	public int CoinCount
	{
		get { return PlayerPrefs.GetInt(k_PlayerPrefCoinCount, 0); }
		private set { PlayerPrefs.SetInt(k_PlayerPrefCoinCount, value); }
	}

	/// <summary>
	/// Saves the new total, then tells listeners the total and the amount added.
	/// </summary>
	public void AddCoin(int i_Count)
	{
		CoinCount += i_Count;

		CoinPickUpListeners(CoinCount, i_Count);
	}
}
