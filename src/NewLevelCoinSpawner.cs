using _Game;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// On level finish, lays a trail of pooled coins along a random path ahead of the player, raised by
/// DeltaYPos, then drops each coin to the prefab height over TimeAnimation.
/// </summary>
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
        int value = GameConfiguration.Instance.NewLevelData.CoinSpawn.TurnCount.Value;
        float num = PlayerSnake.PlayerPosition.z + GameConfiguration.Instance.NewLevelData.CoinSpawn.DistanceStart;
        float num2 = PlayerSnake.PlayerPosition.z + GameConfiguration.Instance.NewLevelData.CoinSpawn.DistanceFinish;
        PathData pathData = new PathData();
        // TurnCount should be at least 2: with 1 only the first point is set, and the lerp divisor
        // (value - 1) would be zero.
        for (int i = 0; i < value; i++)
        {
            float posX = GameConfiguration.Instance.Grid.GetPosX(UnityEngine.Random.Range(0, GameConfiguration.Instance.Grid.RowCellCount));
            if (i == 0)
            {
                pathData.AddFirstPoint(new Vector3(posX, GameConfiguration.Instance.Coin.CoinPrefab.transform.position.y, num));
            }
            else
            {
                // Points after the first are spread evenly from DistanceStart to DistanceFinish;
                // example: 3 turns gives factors 0.5 and 1.
                pathData.AddPoint(new Vector3(posX, GameConfiguration.Instance.Coin.CoinPrefab.transform.position.y + DeltaYPos, Mathf.Lerp(num, num2, (float)i / (value - 1))));
            }
        }

        int value2 = GameConfiguration.Instance.NewLevelData.CoinSpawn.Count.Value;
        for (int j = 0; j < value2; j++)
        {
            GameObject objectForType =
                MKSingletonMB<MKObjectPool>.Instance.GetObjectForType(GameConfiguration.Instance.Coin.CoinPrefab,
                    transform);
            objectForType.transform.position =
                pathData.GetPoint((float)j / (value2 - 1) * pathData.Distance);
            objectForType.SetActive(true);
            objectForType.transform.DOMove(new Vector3(objectForType.transform.position.x, GameConfiguration.Instance.Coin.CoinPrefab.transform.position.y,
                objectForType.transform.position.z), TimeAnimation);
        }
    }
}
