/*
 * Places the finish line at the current level distance ahead of the player's starting Z and
 * destroys it when the game restarts.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
    void Start()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, GameConfiguration.Instance.LevelData.DistanceNow + PlayerSnake.PlayerOriginPosition.z);

        // Paired with the removal in OnDestroy so the manager stops calling a destroyed object.
        MKGameDataManager.Instance.GameRestartListeners += gameRestartCallback;
    }

    private void OnDestroy()
    {
        MKGameDataManager.Instance.GameRestartListeners -= gameRestartCallback;
    }


    void gameRestartCallback()
    {
        Destroy(gameObject);
    }
}
