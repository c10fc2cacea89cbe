using UnityEngine;

#region Public Data Class
/// <summary>
/// Sounds of the world fade with distance from the player: full volume within DistanceFull,
/// silent beyond DistanceMute.
/// </summary>
[System.Serializable]
public class AudioData
{
    #region Public Variables
    public float DistanceFull;
    public float DistanceMute;
    #endregion Public Variables

    #region Public Methods
    /// <summary>
    /// Linear fall-off between the two distances. Example: full 10, mute 30 at 20 units gives 0.5.
    /// </summary>
    public float GetVolume(Vector3 i_Position)
    {
        float l_Distance = Vector3.Distance(i_Position, PlayerSnake.PlayerPosition);
        if (l_Distance <= DistanceFull)
        {
            return 1f;
        }

        if (l_Distance >= DistanceMute)
        {
            return 0f;
        }

        return 1f - (l_Distance - DistanceFull) / (DistanceMute - DistanceFull);
    }
    #endregion Public Methods
}
#endregion Public Data Class
