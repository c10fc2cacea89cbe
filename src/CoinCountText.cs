/*
 * Shows the coin count and plays a scale pulse on this transform, up to Animation.Scale and back
 * to 1, on each positive coin gain. The text is filled once at Start and then follows the coin
 * manager's pickup event until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CoinCountText : MonoBehaviour
{
    public Text CoinText;
    public AnimationData Animation;

    private Sequence m_AnimationSequence;

    private void Start()
    {
        if (CoinText == null)
        {
            CoinText = GetComponent<Text>();
        }

        // Passing a gain of zero fills the text without pulsing.
        coinPickUpCallback(MKCoinManager.Instance.CoinCount, 0);
        MKCoinManager.Instance.CoinPickUpListeners += coinPickUpCallback;
    }

    private void OnDestroy()
    {
        MKCoinManager.Instance.CoinPickUpListeners -= coinPickUpCallback;
    }

    private void coinPickUpCallback(int i_CoinCount, int i_CoinAdd)
    {
        CoinText.text = string.Empty + i_CoinCount;

        if (i_CoinAdd > 0 && Animation.Time > 0)
        {
            // Killing the old tweens and sequence first stops rapid pickups from stacking scale
            // tweens. Each gain restarts the pulse from whatever scale the transform has at that
            // moment.
            transform.DOKill();
            if (m_AnimationSequence != null)
            {
                m_AnimationSequence.Kill();
            }
            m_AnimationSequence = DOTween.Sequence();
            m_AnimationSequence.Append(transform.DOScale(Animation.Scale, Animation.Time));
            m_AnimationSequence.Append(transform.DOScale(1, Animation.Time));
        }
    }

    /// <summary>
    /// Time is the duration of each half of the pulse; Scale is the peak scale.
    /// </summary>
    [System.Serializable]
    public class AnimationData
    {
        public float Time;
        public float Scale;
    }
}
