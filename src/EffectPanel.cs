/*
 * Base class for popup panels. startAnimation activates Root and pops the target transform from
 * scale 0 to 1 with EaseShow, holds for TimeDelay, and shrinks it back to 0. It then waits three
 * more seconds before deactivating Root. Subclasses hook into Start and OnDestroy through the
 * start and onDestroy overrides. Only one sequence is kept at a time.
 */
using UnityEngine;
using DG.Tweening;

public class EffectPanel : MonoBehaviour
{
    [System.Serializable]
    public class ScaleShowAnimationData
    {
        public Transform AnimationTransform;
        public float TimeToShow;
        public float TimeDelay;
        public float TimeToHide;
        public Ease EaseShow;
    }

    public GameObject Root;
    public ScaleShowAnimationData ScaleAnimation;

    private Sequence m_Sequence;

    private void Start()
    {
        start();
    }

    protected virtual void start()
    {

    }

    private void OnDestroy()
    {
        // Killing the sequence here stops its completion callback from touching Root after this
        // component is destroyed.
        if (m_Sequence != null)
        {
            m_Sequence.Kill();
        }

        onDestroy();
    }

    protected virtual void onDestroy()
    {

    }

    protected void startAnimation()
    {
        Root.SetActive(true);

        ScaleAnimation.AnimationTransform.localScale = Vector3.zero;

        // A new trigger kills the running sequence, so the old completion callback never hides
        // Root in the middle of the new animation.
        if (m_Sequence != null)
        {
            m_Sequence.Kill();
        }
        m_Sequence = DOTween.Sequence();
        m_Sequence.Append(ScaleAnimation.AnimationTransform.DOScale(1, ScaleAnimation.TimeToShow).SetEase(ScaleAnimation.EaseShow));
        m_Sequence.AppendInterval(ScaleAnimation.TimeDelay);
        m_Sequence.Append(ScaleAnimation.AnimationTransform.DOScale(0, ScaleAnimation.TimeToHide));
        // Root stays active for three seconds after the shrink before it is hidden.
        m_Sequence.AppendInterval(3);

        m_Sequence.AppendCallback(animationComplete);
    }

    private void animationComplete()
    {
        Root.SetActive(false);
        m_Sequence = null;
    }
}
