/*
 * Base for DOTween component animations. Subclasses call the base StartTween to kill any running
 * tween, build m_Tweener, then call InitTweenFinish to apply ease, delay, completion callback,
 * unscaled time and endless yoyo looping from the inspector settings. The tween starts on Start
 * when IsAwake is set and on every enable when IsOnEnable is set, and it is killed on disable.
 */
using DG.Tweening;
using UnityEngine;

public class TweenBase : MonoBehaviour
{
    /// <summary>
    /// Delay is applied only when positive, so the -99 default means no delay.
    /// </summary>
    public float Delay = -99f;

    public float Duration;

    public Ease Ease = Ease.Linear;

    public bool IsAwake;

    public bool IsOnEnable;

    public bool IgnoreTimeScale;

    public bool IsSetLoops;

    protected Tweener m_Tweener;

    private void Start()
    {
        start();
    }

    private void OnEnable()
    {
        if (IsOnEnable)
        {
            StartTween();
        }
    }

    private void OnDisable()
    {
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
            m_Tweener = null;
        }
    }

    protected virtual void start()
    {
        if (IsAwake)
        {
            StartTween();
        }
    }

    public virtual void StartTween(TweenCallback i_CompleteCallback = null)
    {
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
            m_Tweener = null;
        }
    }

    protected void InitTweenFinish(TweenCallback i_CompleteCallback)
    {
        // Every setting is skipped when no tweener was built, so a subclass that found nothing to
        // animate loses its callback.
        if (m_Tweener != null)
        {
            m_Tweener.SetEase(Ease);
            if (Delay > 0f)
            {
                m_Tweener.SetDelay(Delay);
            }

            if (i_CompleteCallback != null)
            {
                m_Tweener.OnComplete(i_CompleteCallback);
            }

            if (IgnoreTimeScale)
            {
                m_Tweener.SetUpdate(true);
            }

            if (IsSetLoops)
            {
                // A loop count of -1 repeats forever, reversing direction each cycle.
                m_Tweener.SetLoops(-1, LoopType.Yoyo);
            }
        }
    }
}
