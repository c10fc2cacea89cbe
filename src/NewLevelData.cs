using UnityEngine;

#region Public Data Class
/// <summary>
/// Settings applied across levels. EnemyVelocityKof multiplies the bot VelocityZKof on each finish.
/// </summary>
[System.Serializable]
public class NewLevelData
{
    #region Public Internal Class
    [System.Serializable]
    public class CoinSpawnData
    {
        public float DistanceStart;
        public float DistanceFinish;
        public MKRangeIntValue Count;
        public MKRangeIntValue TurnCount;
    }
    #endregion Public Internal Class

    #region Public Variables
    public float FreeDistance;

    public float EnemySpawnDistanceKof;
    public float EnemyVelocityKof;
    
    public CoinSpawnData CoinSpawn;
    #endregion Public Variables
}
#endregion Public Data Class
