/*
 * Rating prompt that is hidden at start and shown on game over when the rate-us settings call for
 * it. Either answer logs the button, reports the choice to the mediator and the settings, hides
 * the menu and raises RateUsCloseListeners. GameOverMenu listens to that event to show itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsMenu : CanvasBase
{
    public delegate void RateUsCloseListener();
    /// <summary>
    /// The empty initial handler lets the event be raised without a null check.
    /// </summary>
    public static event RateUsCloseListener RateUsCloseListeners = () => { };

    protected override void start()
    {
        base.start();
        Hide();
    }

    public void DownYes()
    {
        UserDataManager.Instance.ButtonClick("ButtonRateUsYes");
        Mediator.Instance.RateUs(true);
        GameConfiguration.Instance.RateUsData.RateUsAction(true);
        Hide();

        RateUsCloseListeners();
    }

    public void DownNo()
    {
        UserDataManager.Instance.ButtonClick("ButtonRateUsNo");
        Mediator.Instance.RateUs(false);
        GameConfiguration.Instance.RateUsData.RateUsAction(false);
        Hide();

        RateUsCloseListeners();
    }

    protected override void gameOverCallback(bool i_IsGameWin)
    {
        if (GameConfiguration.Instance.RateUsData.IsShowRateUs())
        {
            Show();
        }
    }
}
