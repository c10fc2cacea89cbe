/*
 * Fades the alpha of an Image, or else a SpriteRenderer, on the same object to FadeEnd over
 * Duration, optionally setting a starting alpha first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenFade : TweenBase
{
    public FadeBeginData FadeBegin;

    public float FadeEnd;

    public override void StartTween(TweenCallback i_CompleteCallback = null)
    {
        // The base call gets no callback because it only kills the old tween; the callback goes to
        // InitTweenFinish instead.
        base.StartTween();
        Image image = GetComponent<Image>();
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // When FadeBegin is on, its alpha is written to both renderers before the tween, so the
        // fade runs from that value.
        if (FadeBegin.IsWork)
        {
            if (image != null)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, FadeBegin.Fade);
            }

            if (spriteRenderer != null)
            {
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b,
                    FadeBegin.Fade);
            }
        }

        // An Image takes priority over a SpriteRenderer when both exist; with neither, no tween is
        // made and the callback never fires.
        if (image != null)
        {
            m_Tweener = image.DOFade(FadeEnd, Duration);
        }
        else if (spriteRenderer != null)
        {
            m_Tweener = spriteRenderer.DOFade(FadeEnd, Duration);
        }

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
