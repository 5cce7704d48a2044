// Stand-in for the DOTween tween library, written for this project: a small tween engine driven once per frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutSine, InQuad, OutQuad, OutQuint, InExpo, OutExpo, InOutFlash }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float easeAmplitude = 1f, easePeriod;
        internal TweenCallback onStart, onComplete;
        internal bool started, completed, killed;
        internal Sequence parent;
        internal float clock; // seconds since the tween was first updated (top-level tweens only)

        // Length of one loop, delay excluded.
        internal abstract float Duration { get; }
        internal float FullLength => delay + Duration * loops;

        // Called once, when the delay has elapsed.
        internal virtual void Begin() { }

        // Shows the state at 'position' seconds into one loop (0..Duration).
        internal abstract void Render(float position);

        // Moves the tween to 'time' seconds after its own start (delay included), firing callbacks on the way.
        internal void Goto(float time)
        {
            if (killed) return;
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            if (!started)
            {
                if (time < delay) return;
                started = true;
                Begin();
                DOTween.Call(onStart);
            }
            float p = time - delay;
            float d = Duration;
            bool done = d <= 0f || (loops >= 0 && p >= d * loops);
            int loop;
            float local;
            if (done)
            {
                loop = Math.Max(loops, 1) - 1;
                local = d;
            }
            else
            {
                loop = (int)Math.Floor(p / d);
                local = p - loop * d;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = d - local;
            Render(local);
            if (done && !completed)
            {
                completed = true;
                DOTween.Call(onComplete);
            }
        }
    }

    // A tween of one value: 'begin' reads the start value, 'apply' shows an eased fraction (0 = start, 1 = end).
    public class Tweener : Tween
    {
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.Add(this);
        }

        internal override float Duration => duration;
        internal override void Begin() => begin();
        internal override void Render(float position) =>
            apply(Easing.Evaluate(ease, duration > 0f ? position / duration : 1f, easeAmplitude, easePeriod));
    }

    // Plays appended tweens one after another. Ease settings do not apply to sequences.
    public class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        readonly List<float> offsets = new List<float>();
        float length;

        internal Sequence() { DOTween.Add(this); }

        public Sequence Append(Tween t)
        {
            t.parent = this;
            children.Add(t);
            offsets.Add(length);
            length += t.FullLength;
            return this;
        }

        internal override float Duration => length;

        internal override void Render(float position)
        {
            // The reached children play in order, so a later child wins on a shared property.
            for (int i = 0; i < children.Count; i++)
                if (offsets[i] <= position) children[i].Goto(position - offsets[i]);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static readonly List<Tween> pending = new List<Tween>();
        static bool registered;

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween t)
        {
            if (!registered)
            {
                registered = true;
                Engine.AddTicker(Tick);
            }
            pending.Add(t);
        }

        // Advances every live top-level tween by the scaled frame time. Tweens made during a tick wait for the next one.
        static void Tick()
        {
            active.AddRange(pending);
            pending.Clear();
            float dt = Time.deltaTime;
            for (int i = 0; i < active.Count; i++)
            {
                Tween t = active[i];
                if (t.killed || t.parent != null) continue;
                try
                {
                    t.clock += dt;
                    t.Goto(t.clock);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    t.killed = true;
                }
            }
            active.RemoveAll(t => t.killed || t.completed || t.parent != null);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        internal static void Kill(object a, object b)
        {
            foreach (Tween t in active) if (t.target == a || t.target == b) t.killed = true;
            foreach (Tween t in pending) if (t.target == a || t.target == b) t.killed = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.easeAmplitude = 1f;
            t.easePeriod = 0f;
            return t;
        }

        // For Flash eases amplitude is the number of flashes and period (-1..1) damps (<0) or grows (>0) them.
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            t.easeAmplitude = amplitude;
            t.easePeriod = period;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        // loops: -1 = forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return new Tweener(target, duration, () => start = get(),
                e => set(e >= 1f ? end : e <= 0f ? start : lerp(start, end, e)));
        }

        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        // Snapping is left out: the game never asks for it.
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(target, () => target.position, v => target.position = v, endValue, duration, Lerp);

        // Fast: turns along the shortest arc to the end orientation.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            To(target, () => target.rotation, q => target.rotation = q, Quaternion.Euler(endValue), duration, Quaternion.Slerp);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            To(target, () => target.localScale.x,
                x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; },
                endValue, duration, Lerp);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                (a, b, t) => a + (b - a) * t);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            To(target, () => target.color.a,
                alpha => { Color c = target.color; c.a = alpha; target.color = c; },
                endValue, duration, Lerp);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            To(target, () => target.color, c => target.color = c, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            To(target, () => target.volume, v => target.volume = v, endValue, duration, Lerp);

        // Kills the tweens whose target is this component or its transform.
        public static void DOKill(this Component target)
        {
            DOTween.Kill(target, target.transform);
        }
    }

    static class Easing
    {
        internal static float Evaluate(Ease ease, float t, float amplitude, float period)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.OutSine: return Out(Sine, t);
                case Ease.InQuad: return Quad(t);
                case Ease.OutQuad: return Out(Quad, t);
                case Ease.OutQuint: return Out(Quint, t);
                case Ease.InExpo: return Expo(t);
                case Ease.OutExpo: return Out(Expo, t);
                case Ease.InOutFlash: return Flash(t, InOut(Quad, t), amplitude, period);
                default: return t;
            }
        }

        static float Sine(float t) => 1f - (float)Math.Cos(t * Math.PI / 2);
        static float Quad(float t) => t * t;
        static float Quint(float t) => t * t * t * t * t;
        static float Expo(float t) => (float)Math.Pow(2, 10 * t - 10);

        static float Out(Func<float, float> easeIn, float t) => 1f - easeIn(1f - t);
        static float InOut(Func<float, float> easeIn, float t) =>
            t < 0.5f ? easeIn(2f * t) / 2f : 1f - easeIn(2f - 2f * t) / 2f;

        // The value swings between start and end, reaching the end 'flashes' times, paced by 'progress'.
        // The swings are blended with the plain progress by an envelope: period < 0 fades them out toward the end,
        // period > 0 fades them in from the start.
        static float Flash(float t, float progress, float flashes, float period)
        {
            int n = (int)Math.Round(flashes);
            float swing = (1f - (float)Math.Cos(Math.PI * progress * (2 * n - 1))) / 2f;
            float envelope = period < 0f ? 1f + period * t : 1f - period * (1f - t);
            return progress + (swing - progress) * envelope;
        }
    }
}
