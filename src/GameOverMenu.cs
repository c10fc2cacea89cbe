/*
 * Game-over screen. It shows on game over unless the rate-us prompt is due; in that case it shows
 * when that prompt closes. On each place-table update, it replaces the restart button with a claim
 * button if the player finished in a prize place. It is hidden at start and on restart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenu : CanvasBase
{
    public GameObject RestartButton;
    public GameObject ClaimButton;

    protected override void start()
    {
        base.start();
        Hide();

        PlaceTableData.UpdatedListeners += updatedTable;
        RateUsMenu.RateUsCloseListeners += rateUsCloseCallback;
    }

    protected override void onDestroy()
    {
        base.onDestroy();

        PlaceTableData.UpdatedListeners -= updatedTable;
        RateUsMenu.RateUsCloseListeners -= rateUsCloseCallback;
    }

    /// <summary>
    /// Left empty so the base game-start handling does not run for this menu.
    /// </summary>
    protected override void gameStartCallback()
    {
    }

    protected override void gameOverCallback(bool i_IsGameWin)
    {
        // RateUsMenu shows itself when this check is true, and this menu then waits for its close
        // event instead.
        if(!GameConfiguration.Instance.RateUsData.IsShowRateUs())
        {
            Show();
        }
    }

    protected override void gameRestartCallback()
    {
        base.gameRestartCallback();
        Hide();
    }
    
    private void updatedTable(List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
    {
        if(i_PlaceInfos != null)
        {
            PlaceTableData.PlaceInfoData playerInfo = null;
            // Takes the first player entry. If there is none, both buttons keep their current
            // state.
            foreach (PlaceTableData.PlaceInfoData item in i_PlaceInfos)
            {
                if(item.Snake.TypeSnake == Snake.SnakeType.Player)
                {
                    playerInfo = item;
                    break;
                }
            }

            if(playerInfo != null)
            {
                // Places are zero-based indexes into the prize list. For example, with 3 prizes,
                // places 0 to 2 get the claim button.
                if(playerInfo.Place < GameConfiguration.Instance.PlaceData.Prizes.Count)
                {
                    RestartButton.SetActive(false);
                    ClaimButton.SetActive(true);
                }
                else
                {
                    RestartButton.SetActive(true);
                    ClaimButton.SetActive(false);
                }
            }
        }
    }

    private void rateUsCloseCallback()
    {
        Show();
    }
}
