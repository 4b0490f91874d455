// Stand-in for DOTween's extension classes (DG.Tweening, Demigiant): Transform shortcuts, tween settings and queries.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// These move shortcuts take no snapping argument, unlike DOTween's DOMove, DOMoveX and
        /// DOMoveY, whose optional snapping rounds values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Vector(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            Tweener.Float(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Tweener.Float(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);

        /// <summary>Each Euler angle turns the short way round (DOTween's RotateMode.Fast).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, t =>
            {
                Vector3 from = target.rotation.eulerAngles;
                Vector3 to = t.isRelative ? from + endValue : endValue;
                Vector3 change = new Vector3(ShortAngle(to.x - from.x), ShortAngle(to.y - from.y), ShortAngle(to.z - from.z));
                return p => target.rotation = Quaternion.Euler(from + change * p);
            });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Tweener.Float(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);

        /// <summary>Moves straight to endValue while hopping numJumps parabolas of height jumpPower.</summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            new Tweener(target, duration, t =>
            {
                Vector3 from = target.position;
                Vector3 to = t.isRelative ? from + endValue : endValue;
                int jumps = Math.Max(numJumps, 1);
                return p =>
                {
                    float f = p * jumps - (float)Math.Floor(p * jumps);
                    if (p >= 1f) f = 0f;
                    target.position = from + (to - from) * p + Vector3.up * (jumpPower * 4f * f * (1f - f));
                };
            });

        private static float ShortAngle(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>The end value is read as an offset from the start value (set before the tween starts).</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (!t.started) t.isRelative = true;
            return t;
        }

        /// <summary>true: the tween runs on unscaled time, ignoring Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t);
            return s;
        }

        /// <summary>Starts with the tween added last.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(s.lastStart, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Always includes loops and takes no argument, unlike DOTween's Duration(includeLoops),
        /// which can leave the loops out.
        /// </summary>
        public static float Duration(this Tween t) => t.FullDuration;
    }
}
