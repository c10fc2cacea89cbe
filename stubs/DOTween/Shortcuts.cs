// Stand-in for DOTween (DG.Tweening), a tweening library: the DOTween entry points, the chained settings
// (SetEase, SetDelay, SetLoops, OnComplete, SetUpdate) and the shortcut extensions on Unity components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static int KillAll(bool complete = false) => TweenManager.Filter(null, t => t.Kill(complete));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t;
        }
    }

    public static class ShortcutExtensions
    {
        static readonly Func<float, float, float, float> F = (a, b, k) => a + (b - a) * k;
        static readonly Func<Vector2, Vector2, float, Vector2> V2 = (a, b, k) => a + (b - a) * k;
        static readonly Func<Vector3, Vector3, float, Vector3> V3 = (a, b, k) => a + (b - a) * k;

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Tweener.Of(t, () => t.localScale, v => t.localScale = v, endValue, duration, V3);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Tweener.Of(t, () => t.position, v => t.position = v, endValue, duration, V3);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            Tweener.Of(t, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, endValue, duration, F);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Tweener.Of(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, V3);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            Tweener.Of(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, V2);

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration) =>
            Tweener.Of(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, V2);

        public static Tweener DOFade(this Image t, float endValue, float duration) =>
            Tweener.Of(t, () => t.color.a, a => { Color c = t.color; c.a = a; t.color = c; }, endValue, duration, F);

        public static Tweener DOFade(this SpriteRenderer t, float endValue, float duration) =>
            Tweener.Of(t, () => t.color.a, a => { Color c = t.color; c.a = a; t.color = c; }, endValue, duration, F);

        public static Tweener DOFade(this CanvasGroup t, float endValue, float duration) =>
            Tweener.Of(t, () => t.alpha, a => t.alpha = a, endValue, duration, F);

        // Filtered operations act on the tweens whose target is this component (not on tweens nested in sequences).
        public static int DOKill(this Component target, bool complete = false) => TweenManager.Filter(target, t => t.Kill(complete));

        /// <summary>
        /// This stub counts every active tween with this target, including ones already paused.
        /// DOTween counts only the tweens the call actually pauses.
        /// </summary>
        public static int DOPause(this Component target) => TweenManager.Filter(target, t => t.playing = false);

        /// <summary>
        /// Like DOPause, this counts tweens that are already playing, whereas DOTween counts only
        /// the tweens this call starts playing.
        /// </summary>
        public static int DOPlay(this Component target) => TweenManager.Filter(target, t => t.playing = true);
    }
}
