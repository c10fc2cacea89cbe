// Stand-in for DOTween (DG.Tweening), a tweening library: tweens, sequences, eases, loops and the tween manager
// that the engine advances every frame (Engine.FrameTick).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum Ease
    {
        Unset, Linear, InOutSine, OutQuad, InBack, OutBack
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay;
        internal double delayElapsed, elapsed; // summed in double so 60 frames of 1/60 s make a full second
        internal int loops = 1, lastLoop;
        internal LoopType loopType;
        internal Ease ease;
        internal bool independentUpdate, active = true, playing = true, started;
        internal TweenCallback onComplete;
        internal Sequence parent;

        protected Tween(object target, float duration, Ease ease)
        {
            this.target = target; this.duration = duration; this.ease = ease;
            TweenManager.tweens.Add(this);
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal virtual bool TargetGone => target is UnityEngine.Object o && o == null;

        // Nested tweens belong to their sequence: killing them directly does nothing, as in DOTween.
        public void Kill(bool complete = false)
        {
            if (!active || parent != null) return;
            if (complete && loops > 0)
            {
                if (!started) Start();
                Goto(FullDuration);
                onComplete?.Invoke();
            }
            Dispose();
        }

        internal virtual void Dispose() => active = false;

        internal void Start() { started = true; OnStart(); }
        protected virtual void OnStart() { }

        // Root tweens only: delay first, then the start values are read, then time runs through the loops.
        internal void Update(float dt)
        {
            if (!playing) return;
            if (TargetGone) { Dispose(); return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = (float)(delayElapsed - delay);
            }
            if (!started) Start();
            elapsed = Math.Min(elapsed + dt, FullDuration);
            Goto((float)elapsed);
            if (active && elapsed >= FullDuration) { onComplete?.Invoke(); Dispose(); }
        }

        // p: time since start (after the delay), across all loops.
        internal void Goto(float p)
        {
            int loop; float t;
            if (duration <= 0f) { loop = Math.Max(loops, 1) - 1; t = 0f; }
            else
            {
                loop = (int)(p / duration); t = p - loop * duration;
                if (loops > 0 && loop >= loops) { loop = loops - 1; t = duration; }
            }
            if (loop != lastLoop)
            {
                // Finish the loop that was left (its far end), then rewind for a restart.
                bool wasBack = loopType == LoopType.Yoyo && lastLoop % 2 == 1;
                GotoLocal(wasBack ? 0f : duration, true);
                if (!active) return;
                if (loopType == LoopType.Restart) Rewind();
                lastLoop = loop;
            }
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            float lt = back ? duration - t : t;
            GotoLocal(duration > 0f ? duration * Eases.Evaluate(ease, lt / duration) : 0f, true);
        }

        internal abstract void GotoLocal(float time, bool fire);
        internal virtual void Rewind() { }
    }

    public sealed class Tweener : Tween
    {
        readonly Action capture;
        readonly Action<float> apply;

        Tweener(object target, float duration, Action capture, Action<float> apply) : base(target, duration, Ease.OutQuad)
        {
            this.capture = capture; this.apply = apply;
        }

        internal static Tweener Of<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return new Tweener(target, duration, () => start = get(), k => set(lerp(start, end, k)));
        }

        protected override void OnStart() => capture();

        internal override void GotoLocal(float time, bool fire) => apply(duration > 0f ? time / duration : 1f);
    }

    public sealed class Sequence : Tween
    {
        sealed class Item { public float at, last = -1f; public Tween tween; public TweenCallback callback; }

        readonly List<Item> items = new List<Item>();
        float pos = -1f;

        internal Sequence() : base(null, 0f, Ease.Linear) { }

        internal override bool TargetGone => items.Exists(i => i.tween != null && i.tween.TargetGone);

        /// <summary>
        /// Accepted at any time here, while DOTween rejects Append once the sequence has started.
        /// </summary>
        public Sequence Append(Tween t)
        {
            TweenManager.tweens.Remove(t);
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { at = duration, tween = t });
            duration += t.delay + t.FullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        internal override void Dispose()
        {
            base.Dispose();
            foreach (Item i in items) i.tween?.Dispose();
        }

        internal override void Rewind() { GotoLocal(-1f, false); }

        // Children are visited in time order going forward and in reverse going backward, so the latest one wins.
        internal override void GotoLocal(float time, bool fire)
        {
            bool forward = time >= pos;
            float from = pos;
            pos = time;
            for (int n = 0; n < items.Count; n++)
            {
                Item i = items[forward ? n : items.Count - 1 - n];
                if (i.callback != null)
                {
                    if (fire && (forward ? i.at > from && i.at <= time : i.at < from && i.at >= time))
                    {
                        i.callback();
                        if (!active) return;
                    }
                    continue;
                }
                Tween t = i.tween;
                float local = time - i.at - t.delay;
                if (local < 0f && !t.started) continue;
                if (!t.started) t.Start();
                float full = t.FullDuration, p = Math.Clamp(local, 0f, full);
                if (p == i.last) continue;
                bool ends = p >= full && i.last < full;
                i.last = p;
                t.Goto(p);
                if (ends && fire) { t.onComplete?.Invoke(); if (!active) return; }
            }
        }
    }

    internal static class Eases
    {
        const float C1 = 1.70158f, C3 = C1 + 1f;

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case Ease.InBack: return C3 * t * t * t - C1 * t * t;
                case Ease.OutBack: return 1f + C3 * MathF.Pow(t - 1f, 3f) + C1 * MathF.Pow(t - 1f, 2f);
                default: return 1f - (1f - t) * (1f - t); // OutQuad, DOTween's default ease
            }
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.FrameTick += Tick;
            Engine.WorldReset += () => { foreach (Tween t in tweens.ToArray()) t.Dispose(); tweens.Clear(); };
        }

        static void Tick(float dt, float unscaledDt)
        {
            // As DOTween's safe mode: a tween whose update or callback throws is logged and killed, the others run on.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                try { t.Update(t.independentUpdate ? unscaledDt : dt); }
                catch (Exception e) { t.Dispose(); Debug.LogException(e); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static int Filter(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.active && (target == null || ReferenceEquals(t.target, target))) { action(t); n++; }
            return n;
        }
    }
}
