/*
 * Picks and tracks the difficulty settings for the player's current level, and raises the level
 * start and finish events. InitNewGame must run first. It resets the start/finish flags and builds
 * m_DifficultCurrent from LevelDatas: it clones an exact LevelId match, clones the nearest lower
 * entry when the level is past every entry, or blends the nearest lower and higher entries.
 * LevelStart and LevelFinish each fire once per round through those flags. LevelFinish saves the
 * next level number, rebuilds the settings for it, and then raises LevelFinishListeners.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Game
{
    [System.Serializable]
	public class LevelData
	{
        #region Internal Types
        /// <summary>
        /// Guards that let LevelStart and LevelFinish run once each. The new instance created by
        /// InitNewGame clears both.
        /// </summary>
        private class LevelStatusData
        {
            #region Public Variables
            public bool LevelStart;
            public bool LevelFinish;
            #endregion Public Variables
        }
        #endregion Internal Types

        #region Delegate - Events
        /// <summary>
        /// The PlayerPrefs key under which Level is saved.
        /// </summary>
        private const string k_PlayerPrefLevel = "LevelData.Level";

        /// <summary>
        /// Default empty handlers let the events be raised with no subscribers.
        /// </summary>
        public event LevelStartListener LevelStartListeners = () => { };
        public event LevelFinishListener LevelFinishListeners = () => { };

        public delegate void LevelStartListener();
        public delegate void LevelFinishListener();
        #endregion Delegate - Events

        #region Public Variables
        /// <summary>
        /// Authored settings, one per key level. This class only reads and clones them.
        /// </summary>
        public List<DifficultData> LevelDatas;
        #endregion Public Variables

        #region Private Variables
        /// <summary>
        /// Working settings for the current level. It is always a clone or a newly built object, so
        /// changes to it never reach LevelDatas.
        /// </summary>
        private DifficultData m_DifficultCurrent;
        private LevelStatusData m_LevelStatus;
        #endregion Private Variables

        #region Public Properties
        public int Level
        {
            get { 
                // Read from PlayerPrefs on every access, defaulting to 1 when nothing is saved.
                // The setter writes immediately.
                return PlayerPrefs.GetInt(k_PlayerPrefLevel, 1); 
            } 
            set
            {
                PlayerPrefs.SetInt(k_PlayerPrefLevel, value);
            }
        }

        public float DistanceNow
        {
            // Length of the current level. It throws until InitNewGame has set m_DifficultCurrent.
            get { return m_DifficultCurrent.Distance; }
        }

        public DifficultData DifficultData
        {
            get { return m_DifficultCurrent; }
        }
        #endregion Public Properties

        #region Public Methods
        public float GetVelocity(float i_DistanceNow)
        {
            // Maps the distance run to a speed. Example: Velocity 10..20 and Distance 500 give 15
            // at a distance of 250. Lerp clamps the ratio, so past the finish the speed stays at
            // Max.
            return Mathf.Lerp(m_DifficultCurrent.Velocity.Min, m_DifficultCurrent.Velocity.Max, i_DistanceNow / DistanceNow);
        }

        public void LevelStart()
        {
            // Acts only once until the next finish or InitNewGame. The flags are flipped before
            // listeners run, so a listener that calls LevelStart again is ignored.
            if (!m_LevelStatus.LevelStart)
            {
                Mediator.Instance.LogLevelStart(Level);

                m_LevelStatus.LevelStart = true;
                m_LevelStatus.LevelFinish = false;

                LevelStartListeners();
            }
        }

        #region Level Finish
        public void LevelFinish()
        {
            if (!m_LevelStatus.LevelFinish)
            {
                // The finish is logged with the current Level and the player's place before Level
                // is incremented. GetPlayerPlaceInfo must find a player entry at this point.
                Mediator.Instance.LogLevelFinished(Level, GameConfiguration.Instance.PlaceTableData.GetPlayerPlaceInfo().Place);

                // The new number is saved and passed to UserDataManager before its settings are
                // built below.
                Level++;
                UserDataManager.Instance.LevelUp(Level);

                // InitNewGame replaces m_LevelStatus, so the flags must be set after this call or
                // they would be lost.
                InitNewGame(true);

                m_LevelStatus.LevelFinish = true;
                m_LevelStatus.LevelStart = false;

                // Listeners run after the next level's settings are in place, so DifficultData
                // already describes the new level.
                LevelFinishListeners();
            }
        }
        #endregion Level Finish

        #region New Game
        /// <summary>
        /// Resets the per-round flags and picks settings for the saved Level. With i_IsLevelFinish
        /// set, it also scales enemy speed for the new level.
        /// </summary>
        public void InitNewGame(bool i_IsLevelFinish)
        {
            m_DifficultCurrent = null;
            m_LevelStatus = new LevelStatusData();

            m_LevelStatus.LevelStart = false;
            m_LevelStatus.LevelFinish = false;

            int l_Level = Level;
            // If several entries share the Level id, the last one wins.
            foreach (DifficultData l_DifficultData in LevelDatas)
            {
                if (l_DifficultData.LevelId == l_Level)
                {
                    m_DifficultCurrent = l_DifficultData.Clone();
                }
            }

            if(m_DifficultCurrent == null)
            {
                // Finds the nearest entry below Level, meaning the one with the smallest positive
                // gap Level - LevelId.
                DifficultData l_DifficultDataFirst = null;
                foreach (DifficultData l_DifficultData in LevelDatas)
                {
                    if (l_Level - l_DifficultData.LevelId > 0)
                    {
                        if (l_DifficultDataFirst == null)
                        {
                            l_DifficultDataFirst = l_DifficultData;
                        }
                        else if(l_Level - l_DifficultData.LevelId < l_Level - l_DifficultDataFirst.LevelId)
                        {
                            l_DifficultDataFirst = l_DifficultData;
                        }
                    }
                }

                // Finds the nearest entry above Level, chosen the same way using LevelId - Level.
                DifficultData l_DifficultDataSecond = null;
                foreach (DifficultData l_DifficultData in LevelDatas)
                {
                    if (l_DifficultData.LevelId - l_Level > 0)
                    {
                        if (l_DifficultDataSecond == null)
                        {
                            l_DifficultDataSecond = l_DifficultData;
                        }
                        else if (l_DifficultData.LevelId - l_Level < l_DifficultDataSecond.LevelId - l_Level)
                        {
                            l_DifficultDataSecond = l_DifficultData;
                        }
                    }
                }

                // Past the highest authored level, the nearest lower entry is reused as it is. For
                // example, entries for levels 5 and 10 with Level 12 clone the level-10 entry.
                if(l_DifficultDataSecond == null)
                {
                    m_DifficultCurrent = l_DifficultDataFirst.Clone();
                }
                else
                {
                    // Otherwise the two entries are blended. For example, entries 5 and 10 with
                    // Level 7 give a progress of (7-5)/(10-5) = 0.4.
                    createMiddleDifficult(l_DifficultDataFirst, l_DifficultDataSecond);
                }
            }

            if(i_IsLevelFinish)
            {
                // Applied to the fresh object built above, so the factor scales only this level's
                // copy and does not build up across calls.
                m_DifficultCurrent.EnemySnake.VelocityZKof *= GameConfiguration.Instance.NewLevelData.EnemyVelocityKof;
            }
        }
        #endregion New Game
        #endregion Public Methods

        #region Private Methods
        private void createMiddleDifficult(DifficultData i_DifficultDataA, DifficultData i_DifficultDataB)
        {
            // Creates every nested object before the lerps below write into their fields, so no
            // object is shared with either source entry.
            m_DifficultCurrent = new DifficultData();
            m_DifficultCurrent.Distance = 0;
            m_DifficultCurrent.Velocity = new MKRangeValue();
            m_DifficultCurrent.EnemySnake = new DifficultData.EnemySnakeData();
            m_DifficultCurrent.EnemySnake.ChanceToWin = new MKChanceValue();
            m_DifficultCurrent.EnemySnake.Count = new MKRangeValue();
            m_DifficultCurrent.CoinChance = new MKChanceValue();
            m_DifficultCurrent.PickupChance = new MKChanceValue();
            m_DifficultCurrent.SpeedArrowChance = new MKChanceValue();
            m_DifficultCurrent.BrickRowCountBegin = new DifficultData.BrickRowCountChance();
            m_DifficultCurrent.BrickRowCountFinish = new DifficultData.BrickRowCountChance();
            m_DifficultCurrent.RowEmptyBegin = new MKRangeValue();
            m_DifficultCurrent.RowEmptyFinish = new MKRangeValue();

            // Level lies strictly between the two LevelIds here, so progress falls between 0 and
            // 1. The float cast keeps the integer division from truncating to 0.
            float l_Progress = (float)(Level - i_DifficultDataA.LevelId) /
                (i_DifficultDataB.LevelId - i_DifficultDataA.LevelId);

            m_DifficultCurrent.Distance = Mathf.Lerp(i_DifficultDataA.Distance, i_DifficultDataB.Distance, l_Progress);
            m_DifficultCurrent.Velocity.Min = Mathf.Lerp(i_DifficultDataA.Velocity.Min, i_DifficultDataB.Velocity.Min, l_Progress);
            m_DifficultCurrent.Velocity.Max = Mathf.Lerp(i_DifficultDataA.Velocity.Max, i_DifficultDataB.Velocity.Max, l_Progress);
            m_DifficultCurrent.EnemySnake.Count.Min = Mathf.Lerp(i_DifficultDataA.EnemySnake.Count.Min, 
                i_DifficultDataB.EnemySnake.Count.Min, l_Progress);
            m_DifficultCurrent.EnemySnake.Count.Max = Mathf.Lerp(i_DifficultDataA.EnemySnake.Count.Max, 
                i_DifficultDataB.EnemySnake.Count.Max, l_Progress);
            m_DifficultCurrent.EnemySnake.ChanceToWin.Chance = Mathf.Lerp(i_DifficultDataA.EnemySnake.ChanceToWin.Chance,
                i_DifficultDataB.EnemySnake.ChanceToWin.Chance, l_Progress);
            m_DifficultCurrent.EnemySnake.SpawnMaxToFinish = Mathf.Lerp(i_DifficultDataA.EnemySnake.SpawnMaxToFinish,
                i_DifficultDataB.EnemySnake.SpawnMaxToFinish, l_Progress);
            m_DifficultCurrent.EnemySnake.VelocityZKof = Mathf.Lerp(i_DifficultDataA.EnemySnake.VelocityZKof,
                i_DifficultDataB.EnemySnake.VelocityZKof, l_Progress);
            m_DifficultCurrent.CoinChance.Chance = Mathf.Lerp(i_DifficultDataA.CoinChance.Chance,
                i_DifficultDataB.CoinChance.Chance, l_Progress);
            m_DifficultCurrent.PickupChance.Chance = Mathf.Lerp(i_DifficultDataA.PickupChance.Chance,
                i_DifficultDataB.PickupChance.Chance, l_Progress);
            m_DifficultCurrent.SpeedArrowChance.Chance = Mathf.Lerp(i_DifficultDataA.SpeedArrowChance.Chance,
                i_DifficultDataB.SpeedArrowChance.Chance, l_Progress);
            // Brick weights are ints, so each blended weight is rounded. For example, weights 10
            // and 20 at progress 0.4 give 14.
            m_DifficultCurrent.BrickRowCountBegin.Chance1 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountBegin.Chance1, i_DifficultDataB.BrickRowCountBegin.Chance1, l_Progress));
            m_DifficultCurrent.BrickRowCountBegin.Chance2 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountBegin.Chance2, i_DifficultDataB.BrickRowCountBegin.Chance2, l_Progress));
            m_DifficultCurrent.BrickRowCountBegin.Chance3 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountBegin.Chance3, i_DifficultDataB.BrickRowCountBegin.Chance3, l_Progress));
            m_DifficultCurrent.BrickRowCountBegin.Chance4 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountBegin.Chance4, i_DifficultDataB.BrickRowCountBegin.Chance4, l_Progress));
            m_DifficultCurrent.BrickRowCountBegin.Chance5 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountBegin.Chance5, i_DifficultDataB.BrickRowCountBegin.Chance5, l_Progress));
            m_DifficultCurrent.BrickRowCountFinish.Chance1 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountFinish.Chance1, i_DifficultDataB.BrickRowCountFinish.Chance1, l_Progress));
            m_DifficultCurrent.BrickRowCountFinish.Chance2 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountFinish.Chance2, i_DifficultDataB.BrickRowCountFinish.Chance2, l_Progress));
            m_DifficultCurrent.BrickRowCountFinish.Chance3 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountFinish.Chance3, i_DifficultDataB.BrickRowCountFinish.Chance3, l_Progress));
            m_DifficultCurrent.BrickRowCountFinish.Chance4 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountFinish.Chance4, i_DifficultDataB.BrickRowCountFinish.Chance4, l_Progress));
            m_DifficultCurrent.BrickRowCountFinish.Chance5 = Mathf.RoundToInt(
                        Mathf.Lerp(i_DifficultDataA.BrickRowCountFinish.Chance5, i_DifficultDataB.BrickRowCountFinish.Chance5, l_Progress));
            m_DifficultCurrent.RowEmptyBegin.Min = Mathf.Lerp(i_DifficultDataA.RowEmptyBegin.Min, 
                i_DifficultDataB.RowEmptyBegin.Min, l_Progress);
            m_DifficultCurrent.RowEmptyBegin.Max = Mathf.Lerp(i_DifficultDataA.RowEmptyBegin.Max, 
                i_DifficultDataB.RowEmptyBegin.Max, l_Progress);
            m_DifficultCurrent.RowEmptyFinish.Min = Mathf.Lerp(i_DifficultDataA.RowEmptyFinish.Min, 
                i_DifficultDataB.RowEmptyFinish.Min, l_Progress);
            m_DifficultCurrent.RowEmptyFinish.Max = Mathf.Lerp(i_DifficultDataA.RowEmptyFinish.Max, 
                i_DifficultDataB.RowEmptyFinish.Max, l_Progress);
        }
        #endregion Private Methods
    }
}
