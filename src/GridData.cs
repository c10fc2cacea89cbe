using UnityEngine;

#region Public Data Class
/// <summary>
/// The lane grid: RowCellCount lanes of CellSize.x, symmetric around x = 0, and rows CellSize.y
/// apart along z.
/// </summary>
[System.Serializable]
public class GridData
{
    #region Public Variables
    public int RowCellCount;
    public Vector2 CellSize;
    #endregion Public Variables

    #region Public Methods
    /// <summary>
    /// Lane centre x; i_Kof spreads the lanes. Example: 5 lanes of 1.5 put lane 0 at -3 and lane 4
    /// at 3, or at -3.6 and 3.6 with a kof of 1.2.
    /// </summary>
    public float GetPosX(int i_Index, float i_Kof = 1f)
    {
        return (i_Index - (RowCellCount - 1) * 0.5f) * CellSize.x * i_Kof;
    }

    /// <summary>
    /// The lane nearest to x, clamped to the grid.
    /// </summary>
    public int GetIndexX(float i_PosX)
    {
        int l_Index = Mathf.RoundToInt(i_PosX / CellSize.x + (RowCellCount - 1) * 0.5f);
        return Mathf.Clamp(l_Index, 0, RowCellCount - 1);
    }
    #endregion Public Methods
}
#endregion Public Data Class
