/*
 * Keeps a live race ranking of every spawned snake. Snake spawn, finish and die events add or mark
 * entries. Each of those events, plus Update and level start, re-sorts the list and raises
 * UpdatedListeners when a place changes or the caller forces it. A finish also raises
 * TableCompletedListeners once every entry is finished or dead. Level finish stops sorting and
 * keeps only the player's entry, reset, until level start or InitNewGame turns sorting back on.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaceTableData
{
    #region Delegate - Events
    /// <summary>
    /// Both events start with an empty handler, so raising them with no subscribers does not throw.
    /// </summary>
    public static event UpdatedListener UpdatedListeners = (List<PlaceInfoData> a) => { };
    public static event TableCompletedListener TableCompletedListeners = (List<PlaceInfoData> a) => { };

    public delegate void UpdatedListener(List<PlaceInfoData> i_PlaceInfos);
    public delegate void TableCompletedListener(List<PlaceInfoData> i_PlaceInfos);
    #endregion Delegate - Events

    #region Internal Type
    public class PlaceInfoData
    {
        #region Public Variables
        /// <summary>
        /// Place is the 0-based rank set by sort. DiePlace and FinishPlace stay 0 until the snake
        /// dies or finishes.
        /// </summary>
        public Snake Snake;
        public int Place;
        public int DiePlace;
        public int FinishPlace;
        /// <summary>
        /// Set both when the snake finishes and when it dies. TableCompleted reads this flag.
        /// </summary>
        public bool IsFinished;
        /// <summary>
        /// Scratch flag, used only inside sort, that marks entries already ranked in the current
        /// pass.
        /// </summary>
        public bool IsPlaceCalc;
        #endregion Public Variables

        #region Construct
        public PlaceInfoData(Snake i_Snake)
        {
            Snake = i_Snake;
            DiePlace = 0;
            FinishPlace = 0;
            IsFinished = false;
        }
        #endregion Construct
    }
    #endregion Internal Type

    #region Private Variables
    private bool m_IsActive;
    private List<PlaceInfoData> m_PlaceInfos;
    #endregion Private Variables

    #region Public Construct
    public PlaceTableData()
    {
        m_IsActive = true;
        m_PlaceInfos = new List<PlaceInfoData>();

        // The constructor subscribes to Snake's static events and to LevelData's events, so
        // GameConfiguration.Instance must already exist when it runs.
        Snake.SnakeSpawnListeners += snakeSpawnCallback;
        Snake.SnakeFinishListeners += snakeFinishCallback;
        Snake.SnakeDieListeners += snakeDieCallback;
        GameConfiguration.Instance.LevelData.LevelFinishListeners += levelFinishCallback;
        GameConfiguration.Instance.LevelData.LevelStartListeners += levelStartCallback;
    }
    #endregion Public Construct

    #region Public Properties
    public List<PlaceInfoData> PlaceInfos
    {
        get { return m_PlaceInfos; }
    }

    public bool TableCompleted
    {
        get
        {
            // Returns false for an empty table, so a level with no snakes never counts as
            // complete.
            if(m_PlaceInfos == null || m_PlaceInfos.Count == 0)
            {
                return false;
            }

            foreach (PlaceInfoData l_PlaceData in m_PlaceInfos)
            {
                if (!l_PlaceData.IsFinished)
                {
                    return false;
                }
            }

            return true;
        }
    }
    #endregion Public Properties

    #region Public Methods
    /// <summary>
    /// Returns the first Player-type entry, or null if there is none, for example before the player
    /// has spawned.
    /// </summary>
    public PlaceInfoData GetPlayerPlaceInfo()
    {
        foreach (PlaceInfoData l_PlaceInfo in m_PlaceInfos)
        {
            if (l_PlaceInfo.Snake.TypeSnake == Snake.SnakeType.Player)
            {
                return l_PlaceInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches by GameObject instance ID and returns null when the snake has no entry.
    /// </summary>
    public PlaceInfoData GetPlaceInfo(Snake i_Snake)
    {
        foreach (PlaceInfoData l_PlaceInfo in m_PlaceInfos)
        {
            if(l_PlaceInfo.Snake.gameObject.GetInstanceID() == i_Snake.gameObject.GetInstanceID())
            {
                return l_PlaceInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// Drops every entry and re-enables sorting for a new game.
    /// </summary>
    public void InitNewGame()
    {
        m_PlaceInfos.Clear();
        m_IsActive = true;
    }

    /// <summary>
    /// Meant to be called repeatedly. Passing false means listeners hear about it only when a place
    /// actually changed.
    /// </summary>
    public void Update()
    {
        sort(false);
    }
    #endregion Public Methods

    #region Private Methods
    /// <summary>
    /// A selection sort by repeated scanning. Each pass takes the unranked entry with the smallest
    /// DiePlace, breaking ties in favour of the larger z position, and gives it the next 0-based
    /// place. Example: living A at z 30, living B at z 50 and dead C give B place 0, A place 1 and
    /// C place 2.
    /// </summary>
    private void sort(bool i_PlaceUpdated)
    {
        if(!m_IsActive)
        {
            return;
        }

        foreach (PlaceInfoData l_PlaceInfo in m_PlaceInfos)
        {
            l_PlaceInfo.IsPlaceCalc = false;
        }

        int l_PlaceIndex = 0;
        bool l_IsNewPlace = false;
        while (true)
        {
            PlaceInfoData l_PlaceInfo = null;

            foreach (PlaceInfoData l_PlaceInfoCheck in m_PlaceInfos)
            {
                if (!l_PlaceInfoCheck.IsPlaceCalc)
                {
                    if (l_PlaceInfo == null)
                    {
                        l_PlaceInfo = l_PlaceInfoCheck;
                    }
                    else if (l_PlaceInfoCheck.DiePlace < l_PlaceInfo.DiePlace)
                    {
                        l_PlaceInfo = l_PlaceInfoCheck;
                    }
                    else if (l_PlaceInfoCheck.DiePlace == l_PlaceInfo.DiePlace && l_PlaceInfoCheck.Snake.transform.position.z > l_PlaceInfo.Snake.transform.position.z)
                    {
                        l_PlaceInfo = l_PlaceInfoCheck;
                    }
                }
            }

            // No unranked entry is left, so every snake now has a place.
            if (l_PlaceInfo == null)
            {
                break;
            }

            // Only a real change sets the flag, so sort(false) stays silent while the order is
            // stable.
            if (l_PlaceInfo.Place != l_PlaceIndex)
            {
                l_PlaceInfo.Place = l_PlaceIndex;
                l_IsNewPlace = true;
            }

            l_PlaceInfo.IsPlaceCalc = true;
            l_PlaceIndex++;
        }

        if(l_IsNewPlace || i_PlaceUpdated)
        {
            UpdatedListeners(m_PlaceInfos);
        }
    }

    #region Callback
    private void snakeFinishCallback(Snake i_Snake)
    {
        PlaceInfoData l_PlaceInfoData = null;
        int l_MaxFinishPlace = 0;
        foreach (PlaceInfoData l_PlaceInfo in m_PlaceInfos)
        {
            if(l_PlaceInfo.Snake.gameObject.GetInstanceID() == i_Snake.gameObject.GetInstanceID())
            {
                l_PlaceInfo.IsFinished = true;
                l_PlaceInfoData = l_PlaceInfo;
            }

            if (l_PlaceInfo.FinishPlace > l_MaxFinishPlace)
            {
                l_MaxFinishPlace = l_PlaceInfo.FinishPlace;
            }
        }

        // A finisher's place is one more than the highest FinishPlace so far. With FinishPlace
        // values 0, 1 and 2 present, the new finisher gets 3; the first finisher gets 1.
        l_MaxFinishPlace++;
        if(l_PlaceInfoData != null)
        {
            l_PlaceInfoData.FinishPlace = l_MaxFinishPlace;
        }

        // Re-sorts with a forced update, so listeners see the finish even if no place moved, and
        // only then checks for completion.
        sort(true);

        if (TableCompleted)
        {
            TableCompletedListeners(m_PlaceInfos);
        }
    }

    private void snakeDieCallback(Snake i_Snake)
    {
        PlaceInfoData l_PlaceInfoData = null;
        int l_MaxDiePlace = 0;
        foreach (PlaceInfoData l_PlaceInfo in m_PlaceInfos)
        {
            // A snake that has already finished is left alone, so dying after the finish does not
            // change its result.
            if (l_PlaceInfo.Snake.gameObject.GetInstanceID() == i_Snake.gameObject.GetInstanceID() && !l_PlaceInfo.IsFinished)
            {
                l_PlaceInfo.IsFinished = true;
                l_PlaceInfoData = l_PlaceInfo;
            }

            if (l_PlaceInfo.DiePlace > l_MaxDiePlace)
            {
                l_MaxDiePlace = l_PlaceInfo.DiePlace;
            }
        }

        // Every dying snake gets DiePlace 1. Dead snakes therefore rank after all living ones,
        // which keep DiePlace 0, and among themselves by z position.
        l_MaxDiePlace = 1;
        if(l_PlaceInfoData != null)
        {
            l_PlaceInfoData.DiePlace = l_MaxDiePlace;
        }

        sort(true);
    }

    private void snakeSpawnCallback(Snake i_Snake)
    {
        // Each spawn event adds a new entry without checking for an existing one.
        m_PlaceInfos.Add(new PlaceInfoData(i_Snake));
        sort(true);
    }

    private void levelStartCallback()
    {
        m_IsActive = true;
        sort(true);
    }

    /// <summary>
    /// Stops sorting and keeps only the player's entry, with its finish and death data cleared, so
    /// the next level starts with the player already listed.
    /// </summary>
    private void levelFinishCallback()
    {
        m_IsActive = false;

        for (int i = 0; i < m_PlaceInfos.Count; i++)
        {
            if (m_PlaceInfos[i].Snake.TypeSnake == Snake.SnakeType.Player)
            {
                m_PlaceInfos[i].IsFinished = false;
                m_PlaceInfos[i].DiePlace = 0;
                m_PlaceInfos[i].FinishPlace = 0;
            }
            else
            {
                m_PlaceInfos.RemoveAt(i);
                // Steps back after RemoveAt so the element shifted into slot i is not skipped.
                i--;
            }
        }
    }
    #endregion Callback
    #endregion Private Methods
}
