using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades an Image, or a SpriteRenderer when there is no Image, from an optional start alpha to
/// FadeEnd.
/// </summary>
public class TweenFade : TweenBase
{
    public FadeBeginData FadeBegin;

    public float FadeEnd;

    public override void StartTween(TweenCallback i_CompleteCallback = null)
    {
        // The callback is not passed to the base; it is attached later through InitTweenFinish.
        base.StartTween();
        Image component = GetComponent<Image>();
        SpriteRenderer component2 = GetComponent<SpriteRenderer>();
        if (FadeBegin.IsWork)
        {
            if (component != null)
            {
                component.color = new Color(component.color.r, component.color.g, component.color.b, FadeBegin.Fade);
            }

            if (component2 != null)
            {
                component2.color = new Color(component2.color.r, component2.color.g, component2.color.b,
                    FadeBegin.Fade);
            }
        }

        if (component != null)
        {
            m_Tweener = component.DOFade(FadeEnd, Duration);
        }
        else if (component2 != null)
        {
            m_Tweener = component2.DOFade(FadeEnd, Duration);
        }

        // With neither component present no tween is made and the callback never fires.
        if (m_Tweener != null)
        {
            InitTweenFinish(i_CompleteCallback);
        }
    }

    [System.Serializable]
    public class FadeBeginData
    {
        public bool IsWork;

        public float Fade;
    }
}
