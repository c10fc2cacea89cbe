/*
 * Base for UI canvases. On Start it subscribes three overridable callbacks to the game data
 * manager's restart, start and game over events, and it unsubscribes them on destroy. Hide and
 * Show toggle the Root object when one is assigned. A subclass that overrides start or onDestroy
 * must call the base so the subscriptions stay paired.
 */
using UnityEngine;

public class CanvasBase : MonoBehaviour
{
    public GameObject Root;

    private void Start()
    {
        start();
    }

    protected virtual void start()
    {
        MKGameDataManager.Instance.GameRestartListeners +=
            gameRestartCallback;
        MKGameDataManager.Instance.GameStartListeners += gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
    }

    private void OnDestroy()
    {
        onDestroy();
    }

    protected virtual void onDestroy()
    {
        MKGameDataManager.Instance.GameRestartListeners -=
            gameRestartCallback;
        MKGameDataManager.Instance.GameStartListeners -= gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
    }

    public void Hide()
    {
        if (Root != null)
        {
            Root.SetActive(false);
        }
    }

    public virtual void Show()
    {
        if (Root != null)
        {
            Root.SetActive(true);
        }
    }

    protected virtual void gameStartCallback()
    {
    }

    protected virtual void gameOverCallback(bool i_IsGameWin)
    {
    }

    protected virtual void gameRestartCallback()
    {
    }
}
