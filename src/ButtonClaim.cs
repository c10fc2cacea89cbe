/*
 * Handles the claim press after a race. It finds the player's row in the place table and splits
 * that place's prize into coin batches. The batches fly out one after another while the shown
 * prize counts down, and the level restarts after a final delay. m_IsWork blocks repeat presses
 * until the object is enabled again, and with no player row the level restarts at once.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ButtonClaim : ButtonBase
{
    public PlaceTable PlaceTable;

    private bool m_IsWork;

    private int m_CoinsEarn;

    private SnakePlaceInfo m_PlayerPlaceInfo;

    private void OnEnable()
    {
        m_IsWork = true;
    }

    public override void Down()
    {
        base.Down();
        if (m_IsWork)
        {
            m_IsWork = false;
            UserDataManager.Instance.ButtonClick("ButtonClaim");
            m_PlayerPlaceInfo = null;
            foreach (SnakePlaceInfo snakePlaceInfo in PlaceTable.SnakePlaceInfos)
            {
                if (snakePlaceInfo.PlaceInfo.Snake.TypeSnake == Snake.SnakeType.Player)
                {
                    m_PlayerPlaceInfo = snakePlaceInfo;
                    break;
                }
            }

            if (m_PlayerPlaceInfo != null)
            {
                GameOverCanvasData.ClaimAnimationData claimAnimation =
                    GameConfiguration.Instance.GameOverCanvasData.ClaimAnimation;
                // Prizes is indexed by the player's place, so it must hold an entry for every
                // place the table can report.
                m_CoinsEarn = GameConfiguration.Instance.PlaceData
                    .Prizes[m_PlayerPlaceInfo.PlaceInfo.Place];
                int batchCount = claimAnimation.Count.Value;
                int coinsPerBatch = m_CoinsEarn / batchCount;
                // Example: 7 coins over 3 batches gives 2 per batch; 3 coins over 5 batches gives
                // 0 per batch, so a single batch carries all 3.
                if (coinsPerBatch == 0)
                {
                    batchCount = 1;
                }

                float delay = 0f;
                // All but the last batch are scheduled here, each one Delay later than the one
                // before, so with Delay 0.2 they fire at 0.2, 0.4 and so on.
                for (int i = 0; i < batchCount - 1; i++)
                {
                    delay += claimAnimation.Delay.Value;
                    StartCoroutine(createCoinCoroutine(delay, coinsPerBatch));
                }

                delay += claimAnimation.Delay.Value;
                // The last batch takes the remainder: with 7 coins and 3 batches the first two
                // carry 2 each and this one carries 7 - 2*2 = 3.
                StartCoroutine(createCoinCoroutine(delay, m_CoinsEarn - coinsPerBatch * (batchCount - 1)));
                // The restart is timed from the last batch's delay, so it fires DelayToRestart
                // after the final coin appears.
                StartCoroutine(finishCoroutine(delay + claimAnimation.DelayToRestart));
            }
            else
            {
                Mediator.Instance.RestartLevel();
            }
        }
    }

    private void updateCoinsText()
    {
        m_PlayerPlaceInfo.Prize.Prize.text = $"+{m_CoinsEarn}";
    }

    private IEnumerator createCoinCoroutine(float i_Delay, int i_CoinCount)
    {
        yield return new WaitForSeconds(i_Delay);
        // When CoinCentre is set, each batch subtracts its coins before the label refresh, so the
        // shown prize falls to +0 once the last batch spawns.
        if (m_PlayerPlaceInfo.CoinCentre != null)
        {
            m_CoinsEarn -= i_CoinCount;
            updateCoinsText();
            GameObject coin = Instantiate(GameConfiguration.Instance.GameOverCanvasData.ClaimAnimation.CoinPrefab, m_PlayerPlaceInfo.CoinCentre.position, Quaternion.identity,
                GameConfiguration.Instance.GameMenuCanvasData.CoinGui);
            // The coin is parented under the menu's coin GUI, so scale and rotation are reset to
            // plain local values after parenting.
            coin.transform.localScale = Vector3.one;
            coin.transform.localRotation = Quaternion.identity;
            coin.GetComponent<CoinClaim>().CoinCost = i_CoinCount;
        }
    }

    private IEnumerator finishCoroutine(float i_Delay)
    {
        yield return new WaitForSeconds(i_Delay);
        Mediator.Instance.RestartLevel();
    }
}
