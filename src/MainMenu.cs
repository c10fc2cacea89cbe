/*
 * Menu shown at start and on restart, and hidden when a game starts. The start and restart
 * handlers call the base handlers first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : CanvasBase
{
    protected override void start()
    {
        base.start();
        Show();
    }

    protected override void gameStartCallback()
    {
        base.gameStartCallback();
        Hide();
    }

    protected override void gameRestartCallback()
    {
        base.gameRestartCallback();
        Show();
    }
}
