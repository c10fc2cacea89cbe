/*
 * Moves the object over Duration. A plain Transform moves by Position relative to its local
 * position at start, while a RectTransform tweens its anchored position to Position as an absolute
 * target.
 */
using DG.Tweening;
using UnityEngine;

public class TweenMove : TweenBase
{
    public TweenMoveBeginData TweenMoveBegin;

    public Vector3 Position;

    public override void StartTween(TweenCallback i_CompleteCallback = null)
    {
        base.StartTween();
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        // The optional start position is applied before the target is computed, so a local move is
        // measured from it.
        if (TweenMoveBegin.IsWork)
        {
            if (rectTransform == null)
            {
                transform.localPosition = TweenMoveBegin.Position;
            }
            else
            {
                rectTransform.anchoredPosition =
                    new Vector2(TweenMoveBegin.Position.x, TweenMoveBegin.Position.y);
            }
        }

        if (rectTransform == null)
        {
            m_Tweener = transform.DOLocalMove(transform.localPosition + Position, Duration);
        }
        else
        {
            // Only x and y of Position reach the anchored target; z is dropped.
            m_Tweener = rectTransform.DOAnchorPos(Position, Duration);
        }

        InitTweenFinish(i_CompleteCallback);
    }

    [System.Serializable]
    public class TweenMoveBeginData
    {
        public bool IsWork;

        public Vector3 Position;
    }
}
