/*
 * Stores this transform in GameMenuCanvasData.CoinGui at Start. On each positive coin gain
 * reported by the coin manager, it pulses the CoinImage transform's scale up to Animation.Scale
 * and back to 1, restarting any pulse already running.
 */
using UnityEngine;
using DG.Tweening;

public class CoinIconUi : MonoBehaviour
{
    public Transform CoinImage;
    public AnimationData Animation;

    private Sequence m_AnimationSequence;

    void Start()
    {
        m_AnimationSequence = null;
        GameConfiguration.Instance.GameMenuCanvasData.CoinGui = transform;

        MKCoinManager.Instance.CoinPickUpListeners += coinPickUpCallback;
    }

    private void OnDestroy()
    {
        MKCoinManager.Instance.CoinPickUpListeners -= coinPickUpCallback;
    }

    private void coinPickUpCallback(int i_CoinCount, int i_CoinAdd)
    {
        if (i_CoinAdd > 0)
        {
            // This kills tweens on this transform only; the pulse itself runs on CoinImage and is
            // stopped through the stored sequence.
            transform.DOKill();
            if (m_AnimationSequence != null)
            {
                m_AnimationSequence.Kill();
            }
            m_AnimationSequence = DOTween.Sequence();
            m_AnimationSequence.Append(CoinImage.DOScale(Animation.Scale, Animation.Time));
            m_AnimationSequence.Append(CoinImage.DOScale(1, Animation.Time));
        }
    }

    /// <summary>
    /// Time is each half's duration; Scale is the peak scale.
    /// </summary>
    [System.Serializable]
    public class AnimationData
    {
        public float Time;
        public float Scale;
    }
}
