/*
 * Serializable game-over settings for the coin claim animation: the coin prefab, range-based delay
 * and count values, and the wait before restarting.
 */
using UnityEngine;

[System.Serializable]
public class GameOverCanvasData 
{
    #region Internal Class
    [System.Serializable]
    public class ClaimAnimationData
    {
        public GameObject CoinPrefab;

        public MKRangeValue Delay;
        public MKRangeIntValue Count;

        public float DelayToRestart;
    }
    #endregion Internal Class

    #region Public Variables
    public ClaimAnimationData ClaimAnimation;
    #endregion Public Variables
}
