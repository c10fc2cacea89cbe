/*
 * Starts the level in configuration whenever a ball of the player snake enters this trigger, and
 * removes the trigger when the game restarts.
 */
using UnityEngine;

public class LevelStartTrigger : MonoBehaviour
{
    void Start()
    {
        // Removed again in OnDestroy, including when the restart callback destroys this object.
        MKGameDataManager.Instance.GameRestartListeners += gameRestartCallback;
    }

    private void OnDestroy()
    {
        MKGameDataManager.Instance.GameRestartListeners -= gameRestartCallback;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Snake"))
        {
            SnakeBall snakeBall = other.gameObject.GetComponent<SnakeBall>();
            // Colliders tagged Snake that have no SnakeBall or no snake pass without effect, and
            // bot snakes are ignored.
            if (snakeBall != null && snakeBall.Snake != null && snakeBall.Snake.TypeSnake == Snake.SnakeType.Player)
            {
                GameConfiguration.Instance.LevelData.LevelStart();
            }
        }
    }

    void gameRestartCallback()
    {
        Destroy(gameObject);
    }
}
