/*
 * Serializable enemy-behaviour tuning, grouped into random-velocity, player-first and brick-out
 * settings, plus a spawn-start range. InitNewLevel must run at each level start so that
 * PlayerPlaceIdNow holds a value taken from PlayerPlaceId.
 */
using UnityEngine;

#region Public Data Class
[System.Serializable]
public class LevelEnemyData
{
    #region Internal Data
    [System.Serializable]
    public class PlayerFirstData
    {
        public MKRangeIntValue PlayerPlaceId;
        public MKRangeValue SpeedKof;
        public MKRangeValue TimeDelay;
        public MKRangeValue TimeToSpeed;

        /// <summary>
        /// Hidden in the Inspector but still a public serialized field. InitNewLevel sets it at
        /// runtime.
        /// </summary>
        [HideInInspector]
        public int PlayerPlaceIdNow;

        public float SpawnNewBotDistance;
    }

    [System.Serializable]
    public class RandomVelocityData
    {
        public MKRangeValue VelocityKof;
        public MKRangeValue Delay;

        public MKRangeValue TimeUpdate;
    }

    [System.Serializable]
    public class MoveWhenBrickOutData
    {
        public MKRangeValue DistanceStart;
        public MKChanceValue IgnoreSafePlace;
    }
    #endregion Internal Data

    #region Public Variables
    public MKRangeValue SpawnStart;

    public RandomVelocityData RandomVelocity;
    public PlayerFirstData PlayerFirst;
    public MoveWhenBrickOutData MoveWhenBrickOut;
    #endregion Public Variables

    #region Public Methods
    public void InitNewLevel()
    {
        // Stores the current PlayerPlaceId.Value, so code that reads PlayerPlaceIdNow during the
        // level sees one stored number.
        PlayerFirst.PlayerPlaceIdNow = PlayerFirst.PlayerPlaceId.Value;
    }
    #endregion Public Methods
}
#endregion Public Data Class
