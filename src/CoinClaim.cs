/*
 * Moves a coin in a straight line to its parent's origin at Velocity.Value, ignoring time scale.
 * On arrival it plays the pickup sound, credits CoinCost and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class CoinClaim : MonoBehaviour
{
    [HideInInspector]
    public int CoinCost;
    public MKRangeValue Velocity;

    private void Start()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.SetSiblingIndex(0);
        // The duration is distance divided by speed, e.g. 300 units at 600 per second takes 0.5
        // seconds. SetUpdate(true) keeps the coin moving while Time.timeScale is 0.
        transform.DOLocalMove(Vector3.zero, transform.localPosition.magnitude / Velocity.Value).SetEase(Ease.Linear).SetUpdate(true).OnComplete(moveTweenComplete);
    }

    private void moveTweenComplete()
    {
        MKAudioManager.Instance.PlaySound("CoinPickUp01");
        MKCoinManager.Instance.AddCoin(CoinCost);

        Destroy(gameObject);
    }
}
