/*
 * Scales the object uniformly to ScaleEnd over Duration, optionally snapping to a uniform starting
 * scale first.
 */
using DG.Tweening;
using UnityEngine;

public class TweenScale : TweenBase
{
    public ScaleBeginData ScaleBegin;

    public float ScaleEnd;

    public override void StartTween(TweenCallback i_CompleteCallback = null)
    {
        base.StartTween();
        if (ScaleBegin.IsWork)
        {
            // The starting scale is set before DOScale, so the tween runs from it rather than from
            // the current scale.
            transform.localScale = new Vector3(ScaleBegin.Scale, ScaleBegin.Scale, ScaleBegin.Scale);
        }

        m_Tweener = transform.DOScale(ScaleEnd, Duration);
        InitTweenFinish(i_CompleteCallback);
    }

    [System.Serializable]
    public class ScaleBeginData
    {
        public bool IsWork;

        public float Scale;
    }
}
