using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Keeps the score of the running game and the best score (saved in PlayerPrefs). The score
    /// restarts with each game; a game over that beats the best score replaces it.
    /// </summary>
    public class LevelManagerBase : LifeCycleAttacher, IGameLoopEvents
    {
        const string k_HighScoreKey = "LevelManager.HighScore";

        public int Score;

        public int HighScore
        {
            get { return PlayerPrefs.GetInt(k_HighScoreKey, 0); }
            protected set { PlayerPrefs.SetInt(k_HighScoreKey, value); }
        }

        protected override int GetExecutionOrder()
        {
            return -2700;
        }

        public virtual void OnGame_ModeSelection(eGameMode i_GameMode)
        {
        }

        public virtual void OnGame_Start()
        {
            Score = 0;
        }

        public virtual void OnGame_Reset()
        {
            Score = 0;
        }

        public virtual void OnGame_Pause()
        {
        }

        public virtual void OnGame_UnPause()
        {
        }

        public virtual void OnGame_Continue()
        {
        }

        public virtual void OnGame_OnGamePreOver()
        {
        }

        public virtual void OnGame_OnGameOver()
        {
            if (Score > HighScore)
            {
                HighScore = Score;
            }
        }
    }
}
