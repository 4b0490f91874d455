// Stand-in for DOTween (DG.Tweening, Demigiant): tweens and sequences advanced by the player loop in scaled or
// unscaled time, with ease, loops, relative values and OnComplete. Fixed settings: no recycling, safe mode on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only Linear, OutQuad and InOutSine exist in this stub, whereas DOTween's Ease offers many
    /// more curves.
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutSine }
    public enum LoopType { Restart, Yoyo }
    public enum LogBehaviour { ErrorsOnly }

    public static class DOTween
    {
        public static float timeScale = 1f;

        private static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>The stand-in's settings are fixed (no recycling, safe mode, errors only), so there is nothing to set.</summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Float(null, getter, setter, endValue, duration);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Tweener.Vector(null, getter, setter, endValue, duration);

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) => tweens.Remove(t);

        /// <summary>Player-loop hook, once per frame: advances every playing tween, then drops the finished ones.</summary>
        internal static void Tick(float dt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                try
                {
                    t.Advance((t.isIndependentUpdate ? unscaledDt : dt) * timeScale);
                }
                catch (Exception e)
                {
                    // Safe mode: a tween whose getter, setter or callback throws is killed and the error logged.
                    t.active = false;
                    Engine.Report(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1f);
                default: return -p * (p - 2f);
            }
        }
    }

    public abstract class Tween
    {
        internal readonly UnityEngine.Object target;
        internal readonly bool hasTarget;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isRelative, isIndependentUpdate, active = true, started;
        internal TweenCallback onComplete;
        private float elapsed;

        internal Tween(UnityEngine.Object target, float duration, Ease ease)
        {
            this.target = target;
            hasTarget = target != null;
            this.duration = duration;
            this.ease = ease;
            DOTween.Add(this);
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool TargetDestroyed => hasTarget && target == null;

        internal void Advance(float delta)
        {
            if (TargetDestroyed) { active = false; return; }
            elapsed += delta;
            bool done = elapsed >= FullDuration;
            Goto(done ? FullDuration : elapsed);
            if (done)
            {
                active = false;
                onComplete?.Invoke();
            }
        }

        /// <summary>Puts the tween at time t (0 to its full duration, loops included).</summary>
        internal void Goto(float t)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            int loop = duration > 0f ? (int)(t / duration) : 0;
            float local = t - loop * duration;
            if (loops > 0 && loop >= loops)
            {
                loop = loops - 1;
                local = duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            Apply(duration > 0f ? local / duration : 1f);
        }

        internal abstract void Startup();
        internal abstract void Apply(float fraction);
    }

    public class Tweener : Tween
    {
        // Reads the start values (when the tween starts) and returns the setter for an eased fraction.
        private readonly Func<Tweener, Action<float>> startup;
        private Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Tweener, Action<float>> startup)
            : base(target, duration, Ease.OutQuad)
        {
            this.startup = startup;
        }

        internal override void Startup() => apply = startup(this);
        internal override void Apply(float fraction) => apply(DOTween.Evaluate(ease, fraction));

        internal static Tweener Float(UnityEngine.Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tweener(target, duration, t =>
            {
                float from = getter(), to = t.isRelative ? from + endValue : endValue;
                return p => setter(from + (to - from) * p);
            });

        internal static Tweener Vector(UnityEngine.Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new Tweener(target, duration, t =>
            {
                Vector3 from = getter(), to = t.isRelative ? from + endValue : endValue;
                return p => setter(from + (to - from) * p);
            });
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();
        internal float lastStart;

        internal Sequence() : base(null, 0f, Ease.Linear) { }

        /// <summary>Takes the tween out of the loop and plays it inside this sequence from time 'at'.</summary>
        internal void Add(float at, Tween t)
        {
            DOTween.Remove(t);
            items.Add((at, t));
            lastStart = at;
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal override void Startup() { }

        /// <summary>
        /// Nested tweens are moved only through Goto, so their OnComplete callbacks never run
        /// inside a sequence in this stub. DOTween, by contrast, fires the callbacks of nested
        /// tweens.
        /// </summary>
        internal override void Apply(float fraction)
        {
            float time = DOTween.Evaluate(ease, fraction) * duration;
            foreach (var (start, t) in items)
            {
                if (t.TargetDestroyed || (time < start && !t.started)) continue;
                t.Goto(Math.Min(Math.Max(time - start, 0f), t.FullDuration));
            }
        }
    }
}
