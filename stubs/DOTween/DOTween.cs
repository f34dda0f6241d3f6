// Stand-in for DOTween (DG.Tweening): a small tween engine advanced by EngineHost through DOTween.ManualUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Unset plays as the default, OutQuad.</summary>
    public enum Ease { Unset, Linear, OutSine, OutQuad, InBack, OutBack, OutBounce }
    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub does not offer.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween also has FastBeyond360, WorldAxisAdd and LocalAxisAdd, but only Fast exists here.
    /// </summary>
    public enum RotateMode { Fast }
    /// <summary>
    /// DOTween's UpdateType also has Late, Fixed and Manual, but only Normal exists here.
    /// </summary>
    public enum UpdateType { Normal }

    /// <summary>
    /// Plays on creation; takes its start value when it starts (after the delay); loops (-1 = forever),
    /// Yoyo loops run backwards; calls onComplete once after the last loop, then is killed.
    /// A killed tween, or one whose target was destroyed, stops without calling back.
    /// </summary>
    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal UnityEngine.Object target;
        internal float duration, delay, elapsedDelay, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool independentUpdate, playing = true, started, active = true;

        internal abstract void Startup();
        internal abstract void Apply(float progress);

        public void Play() { playing = true; }
        public void Pause() { playing = false; }

        /// <summary>Back to the start value and the start of the delay, paused.</summary>
        public void Rewind()
        {
            if (!active) return;
            if (started) Apply(0f);
            position = 0f;
            elapsedDelay = 0f;
            completedLoops = 0;
            playing = false;
        }

        public void Kill() { active = false; }

        internal void Update(float dt)
        {
            if (!playing) return;
            if (target == null) { active = false; return; }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            if (!started) { started = true; Startup(); }
            position += dt;
            while (position >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    active = false;
                    ApplyAt(completedLoops - 1, 1f);
                    onComplete?.Invoke();
                    return;
                }
                if (duration <= 0f) { position = 0f; break; }
                position -= duration;
            }
            ApplyAt(completedLoops, duration > 0f ? position / duration : 1f);
        }

        void ApplyAt(int loop, float t)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            float e = Evaluate(ease, t);
            Apply(e);
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>Tweens a value of type T from the getter's value at start to endValue through the setter.</summary>
    public sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> adjustEnd;
        T startValue, endValue;

        internal TweenerCore(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> adjustEnd = null)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.adjustEnd = adjustEnd;
            DOTween.tweens.Add(this);
        }

        internal override void Startup()
        {
            startValue = getter();
            if (adjustEnd != null) endValue = adjustEnd(startValue, endValue);
        }

        internal override void Apply(float progress) => setter(lerp(startValue, endValue, progress));
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Advances every playing tween; SetUpdate(true) tweens use the unscaled delta.</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // Every active tween advances here, whatever its update type. DOTween's own
            // ManualUpdate advances only tweens set to UpdateType.Manual.
            foreach (Tween t in tweens.ToArray())
                if (t.active) t.Update(t.independentUpdate ? unscaledDeltaTime : deltaTime);
            tweens.RemoveAll(t => !t.active);
        }

        /// <summary>
        /// Returns nothing in this stub, while DOTween's KillAll returns how many tweens it killed.
        /// </summary>
        public static void KillAll()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Before the tween starts only; -1 loops forever, 0 plays once.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (!t.started) t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t.started) t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>Before the tween starts only.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started) t.delay = delay;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        /// <summary>
        /// The given type is ignored and only the unscaled-time flag is cleared. DOTween's overload
        /// applies the update type it is given.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween => t.SetUpdate(false);
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new TweenerCore<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration);

        /// <summary>Fast: Euler angles toward endValue by the shortest way on each axis.</summary>
        static Tweener Rotate(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, float duration)
        {
            Func<Vector3, Vector3, Vector3> shortest = (s, e) => s + new Vector3(Delta(s.x, e.x), Delta(s.y, e.y), Delta(s.z, e.z));
            return new TweenerCore<Vector3>(target, () => get().eulerAngles, v => set(Quaternion.Euler(v)), endValue, duration,
                Vector3.LerpUnclamped, shortest);
        }

        static float Delta(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            new TweenerCore<Color>(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped);

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            new TweenerCore<float>(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, Mathf.LerpUnclamped);
    }
}
