using System.Collections.Generic;
using UnityEngine;

#region Public Data Class
/// <summary>
/// Snake colours by index, the coin colour and the brick colour schemes. A colour is "used" while a
/// live snake in the race wears it.
/// </summary>
[System.Serializable]
public class ColorData
{
    #region Public Internal Class
    [System.Serializable]
    public class ColorSchemeData
    {
        public Color BrickColor;
    }
    #endregion Public Internal Class

    #region Public Variables
    public List<Color> SnakeColors;
    public Color CoinColor;
    public List<ColorSchemeData> ColorSchemes;
    #endregion Public Variables

    #region Private Variables
    private int m_PlayerColorIndex;
    #endregion Private Variables

    #region Public Methods
    /// <summary>
    /// One scheme per level, in turn. Example: with 3 schemes, level 4 uses the first again.
    /// </summary>
    public ColorSchemeData GetColorScheme()
    {
        int l_Level = Mathf.Max(GameConfiguration.Instance.LevelData.Level, 1);
        return ColorSchemes[(l_Level - 1) % ColorSchemes.Count];
    }

    /// <summary>
    /// Picks a new random colour for the player for each game and remembers it.
    /// </summary>
    public int GetPlayerColor()
    {
        m_PlayerColorIndex = Random.Range(0, SnakeColors.Count);
        return m_PlayerColorIndex;
    }

    /// <summary>
    /// A colour no live snake wears, never the player's; with every colour taken, any but the
    /// player's.
    /// </summary>
    public int GetNewSnakeColorIndex()
    {
        List<int> l_UsedIndexes = getUsedIndexes();
        List<int> l_FreeIndexes = new List<int>();
        List<int> l_OtherIndexes = new List<int>();
        for (int i = 0; i < SnakeColors.Count; i++)
        {
            if (i != m_PlayerColorIndex)
            {
                l_OtherIndexes.Add(i);
                if (!l_UsedIndexes.Contains(i))
                {
                    l_FreeIndexes.Add(i);
                }
            }
        }

        if (l_FreeIndexes.Count > 0)
        {
            return l_FreeIndexes[Random.Range(0, l_FreeIndexes.Count)];
        }

        if (l_OtherIndexes.Count > 0)
        {
            return l_OtherIndexes[Random.Range(0, l_OtherIndexes.Count)];
        }

        return m_PlayerColorIndex;
    }

    /// <summary>
    /// A random colour among those live snakes wear, so every pickup can feed someone; the
    /// player's colour when no snake is in the race.
    /// </summary>
    public int GetRandomUsedSnake()
    {
        List<int> l_UsedIndexes = getUsedIndexes();
        if (l_UsedIndexes.Count == 0)
        {
            return m_PlayerColorIndex;
        }

        return l_UsedIndexes[Random.Range(0, l_UsedIndexes.Count)];
    }
    #endregion Public Methods

    #region Private Methods
    /// <summary>
    /// Distinct colour indexes of the snakes in the place table that are still alive.
    /// </summary>
    private List<int> getUsedIndexes()
    {
        List<int> l_UsedIndexes = new List<int>();
        foreach (PlaceTableData.PlaceInfoData l_PlaceInfo in GameConfiguration.Instance.PlaceTableData.PlaceInfos)
        {
            if (l_PlaceInfo.Snake != null && l_PlaceInfo.Snake.gameObject.activeSelf && !l_UsedIndexes.Contains(l_PlaceInfo.Snake.ColorIndex))
            {
                l_UsedIndexes.Add(l_PlaceInfo.Snake.ColorIndex);
            }
        }

        return l_UsedIndexes;
    }
    #endregion Private Methods
}
#endregion Public Data Class
