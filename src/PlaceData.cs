/*
 * Serializable reward entry: the place needed for the next level, and a prize list.
 */
using System.Collections.Generic;

#region Public Data Class
[System.Serializable]
public class PlaceData 
{
    #region Public Variables
    public int PlaceToNextLevel;
    public List<int> Prizes;
    #endregion Public Variables
}
#endregion Public Data Class
