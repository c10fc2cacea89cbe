/*
 * The in-game menu is shown at start, on game start and on restart, and never hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : CanvasBase
{
    protected override void start()
    {
        base.start();
        Show();
    }

    /// <summary>
    /// Unlike the other overrides here, this one does not call the base handler.
    /// </summary>
    protected override void gameStartCallback()
    {
        Show();
    }

    protected override void gameRestartCallback()
    {
        base.gameRestartCallback();
        Show();
    }
}
