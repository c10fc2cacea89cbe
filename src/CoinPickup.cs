/*
 * A pooled coin. Each time it is enabled, it moves in a straight line to its parent's origin over
 * the configured pickup time, unaffected by time scale. On arrival it adds one coin, plays a sound
 * and returns itself to the object pool.
 */
using UnityEngine;
using DG.Tweening;

public class CoinPickup : MonoBehaviour
{
    public RectTransform RectTransform;

    private void OnEnable()
    {
        transform.SetSiblingIndex(0);
        // Clears any tween left over from the object's previous use.
        transform.DOKill();
        transform.DOLocalMove(Vector3.zero, GameConfiguration.Instance.Coin.PickupAnimation.Time.Value).SetEase(Ease.Linear).SetUpdate(true).OnComplete(moveTweenComplete);
    }

    private void Update()
    {
        // Scale grows with RectTransform's z by one unit per 1000 and is never below 1. For
        // example, z 2500 gives 2.5.
        float scale = Mathf.Max(1, RectTransform.anchoredPosition3D.z / 1000f);
        transform.localScale = new Vector3(scale, scale, scale);
    }

    private void moveTweenComplete()
    {
        MKAudioManager.Instance.PlaySound("CoinPickUp01");
        MKCoinManager.Instance.AddCoin(1);

        MKObjectPool.Instance.PoolObject(gameObject);
    }
}
