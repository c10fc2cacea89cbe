#region Public Data Class
/// <summary>
/// Speed arrow pickup: the speed multiplier and how long it lasts before winding down.
/// </summary>
[System.Serializable]
public class SpeedArrowData
{
    #region Public Variables
    public float Boost;
    public float TimeBoost;
    #endregion Public Variables
}
#endregion Public Data Class
