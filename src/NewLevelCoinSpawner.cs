/*
 * On level finish, lays a trail of pooled coins along a random path ahead of the player. TurnCount
 * points in random lanes are spaced evenly in z from DistanceStart to DistanceFinish. Count coins
 * are then spread evenly along the path's length, and each coin tweens down to the coin prefab's
 * height over TimeAnimation.
 */
using _Game;
using DG.Tweening;
using UnityEngine;

public class NewLevelCoinSpawner : MonoBehaviour
{
    public float DeltaYPos;

    public float TimeAnimation;

    private void Start()
    {
        GameConfiguration.Instance.LevelData.LevelFinishListeners += levelFinishCallback;
    }

    private void OnDestroy()
    {
        GameConfiguration.Instance.LevelData.LevelFinishListeners -= levelFinishCallback;
    }

    private void levelFinishCallback()
    {
        int turnCount = GameConfiguration.Instance.NewLevelData.CoinSpawn.TurnCount.Value;
        float startZ = PlayerSnake.PlayerPosition.z + GameConfiguration.Instance.NewLevelData.CoinSpawn.DistanceStart;
        float finishZ = PlayerSnake.PlayerPosition.z + GameConfiguration.Instance.NewLevelData.CoinSpawn.DistanceFinish;
        PathData pathData = new PathData();
        // TurnCount should be at least 2: with 1 only the first point is set, and the lerp divisor
        // (turnCount - 1) would be zero.
        for (int i = 0; i < turnCount; i++)
        {
            float posX = GameConfiguration.Instance.Grid.GetPosX(UnityEngine.Random.Range(0, GameConfiguration.Instance.Grid.RowCellCount));
            if (i == 0)
            {
                pathData.AddFirstPoint(new Vector3(posX, GameConfiguration.Instance.Coin.CoinPrefab.transform.position.y, startZ));
            }
            else
            {
                // Point i sits at fraction i/(turnCount-1) of the span, so 3 turns from z 10 to 50
                // give points at 10, 30 and 50. Only the first point stays at coin height; the
                // rest are raised by DeltaYPos.
                pathData.AddPoint(new Vector3(posX, GameConfiguration.Instance.Coin.CoinPrefab.transform.position.y + DeltaYPos, Mathf.Lerp(startZ, finishZ, (float)i / (turnCount - 1))));
            }
        }

        int coinCount = GameConfiguration.Instance.NewLevelData.CoinSpawn.Count.Value;
        for (int j = 0; j < coinCount; j++)
        {
            GameObject coin =
                MKObjectPool.Instance.GetObjectForType(GameConfiguration.Instance.Coin.CoinPrefab,
                    transform);
            // Coin j sits at fraction j/(coinCount-1) of the path length, so the first and last
            // coins land on the path's ends; 5 coins on a path 40 long end up 10 apart.
            coin.transform.position =
                pathData.GetPoint((float)j / (coinCount - 1) * pathData.Distance);
            coin.SetActive(true);
            // Only y changes, so each coin keeps its path x and z while dropping from its raised
            // point to the prefab height.
            coin.transform.DOMove(new Vector3(coin.transform.position.x, GameConfiguration.Instance.Coin.CoinPrefab.transform.position.y,
                coin.transform.position.z), TimeAnimation);
        }
    }
}
