/*
 * Drives a level progress bar labeled with the current and next level numbers. While active, it
 * writes GameManager.ProgressNow() to the bar every frame without animation. A win or level finish
 * stops these updates, fills the bar and gives the right label the left label's colors. A level
 * start resets the bar to zero, relabels both sides and restores the right label's original
 * colors, which Start captures before the first reset.
 */
using UnityEngine;
using UnityEngine.UI;
using _Game;

public class LevelProgress : MonoBehaviour
{
    [System.Serializable]
    public class LevelTextData
    {
        public Image BackImage;
        public Text LevelText;
    }

    /// <summary>
    /// Keeps the right label's starting colors so levelStartCallback can undo the recoloring done
    /// on a win.
    /// </summary>
    private class LevelTextColorData
    {
        public Color BackImage;
        public Color LevelText;
    }

    public ProgressBarUIBase ProgressBar;
    public LevelTextData Left;
    public LevelTextData Right;

    private LevelTextColorData m_LevelTextColor;
    private Vector3 m_PlayerOriginPosition;
    private bool m_IsWork;

    private void Start()
    {
        m_LevelTextColor = new LevelTextColorData();
        m_LevelTextColor.BackImage = Right.BackImage.color;
        m_LevelTextColor.LevelText = Right.LevelText.color;

        m_IsWork = true;

        // The level-start setup runs once directly, because the subscriptions below only catch
        // later starts.
        levelStartCallback();

        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
        GameConfiguration.Instance.LevelData.LevelFinishListeners += levelFinishCallback;
        GameConfiguration.Instance.LevelData.LevelStartListeners += levelStartCallback;
    }

    private void OnDestroy()
    {
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
        GameConfiguration.Instance.LevelData.LevelFinishListeners -= levelFinishCallback;
        GameConfiguration.Instance.LevelData.LevelStartListeners -= levelStartCallback;
    }

    private void Update()
    {
        if(m_IsWork)
        {
            ProgressBar.SetProgress(GameManager.ProgressNow(), false);
        }
    }

    private void gameOverCallback(bool i_IsGameWin)
    {
        // A loss changes nothing, and the bar keeps tracking progress.
        if (i_IsGameWin)
        {
            m_IsWork = false;
            ProgressBar.SetProgress(1, false);

            Right.BackImage.color = Left.BackImage.color;
            Right.LevelText.color = Left.LevelText.color;
        }
    }

    private void levelFinishCallback()
    {
        // A level finish is handled exactly like a win.
        gameOverCallback(true);
    }

    private void levelStartCallback()
    {
        m_IsWork = true;
        ProgressBar.SetProgress(0, false);

        Left.LevelText.text = string.Empty + GameConfiguration.Instance.LevelData.Level;
        // The right label shows the next level; for example, level 4 gives labels 4 and 5.
        Right.LevelText.text = string.Empty + (GameConfiguration.Instance.LevelData.Level + 1);

        Right.BackImage.color = m_LevelTextColor.BackImage;
        Right.LevelText.color = m_LevelTextColor.LevelText;
    }
}
