using UnityEngine;

#region Public Data Class
/// <summary>
/// Coins on the track and the coins that fly to the counter when the player takes one.
/// </summary>
[System.Serializable]
public class CoinData
{
    #region Public Internal Class
    [System.Serializable]
    public class PickupAnimationData
    {
        public GameObject CoinPickupPrefab;
        public MKRangeValue Time;
    }
    #endregion Public Internal Class

    #region Public Variables
    /// <summary>
    /// Its y is the height coins are spawned at.
    /// </summary>
    public GameObject CoinPrefab;

    /// <summary>
    /// Flying coins (one coin each) per coin taken.
    /// </summary>
    public MKRangeIntValue CoinGrantCount;

    public PickupAnimationData PickupAnimation;
    #endregion Public Variables
}
#endregion Public Data Class
