#region Public Data Class
/// <summary>
/// Curved-world look. While IsWork is on, meshes keep inflated bounds so bent geometry is not
/// culled.
/// </summary>
[System.Serializable]
public class CurveData
{
    #region Public Variables
    public bool IsWork;
    #endregion Public Variables
}
#endregion Public Data Class
