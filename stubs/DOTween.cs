// Stand-in for the DOTween library (DG.Tweening): DOScale, DOMove and DOPath tweens on a Transform
// that run with the engine's frames, with ease, delay, look-at, pause, play and OnComplete. A tween
// whose target is destroyed stops without completing. Not the library.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        /// <summary>
        /// Only these two eases exist here, while DOTween offers many more.
        /// </summary>
        Linear, OutBounce
    }

    public enum PathType
    {
        CatmullRom
    }

    public enum PathMode
    {
        TopDown2D
    }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform target;
        internal float duration, delay, elapsed, lookAhead = -1;
        /// <summary>
        /// With no SetEase call the ease stays Linear, the enum's first value. In DOTween a new
        /// tween uses Ease.OutQuad by default.
        /// </summary>
        internal Ease ease;
        internal bool paused;
        internal Func<Func<float, Vector3>> begin;
        internal Action<Vector3> apply;
        private Func<float, Vector3> valueAt;
        private TweenCallback onComplete;

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public void Play() { paused = false; }
        public void Pause() { paused = true; }

        // Turns the target toward the point lookAhead further along its way.
        public Tweener SetLookAt(float lookAhead)
        {
            this.lookAhead = lookAhead;
            return this;
        }

        // Returns false once the tween has ended.
        internal bool step(float dt)
        {
            if (target == null)
            {
                return false;
            }
            if (paused)
            {
                return true;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return true;
            }
            if (valueAt == null)
            {
                valueAt = begin();
            }
            float t = Math.Min(1f, (elapsed - delay) / duration);
            apply(valueAt(eased(t)));
            if (lookAhead >= 0)
            {
                Vector3 way = valueAt(Math.Min(1f, eased(t) + lookAhead)) - target.position;
                target.rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(way.y, way.x) * 180 / Math.PI));
            }
            if (t < 1f)
            {
                return true;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return false;
        }

        private float eased(float t)
        {
            if (ease == Ease.Linear)
            {
                return t;
            }
            if (t < 1 / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2 / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public static class DOTween
    {
        private static List<Tweener> tweens = new List<Tweener>();

        internal static Tweener start(Transform target, float duration, Func<Func<float, Vector3>> begin, Action<Vector3> apply)
        {
            Tweener tween = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void step(float dt)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tween.step(dt))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.start(target, duration, () => line(target.localScale, endValue), v => target.localScale = v);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.start(target, duration, () => line(target.position, endValue), v => target.position = v);
        }

        // A Catmull-Rom curve from the target's position through the waypoints, at even speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            // pathType and pathMode are never read here. In DOTween, pathMode decides how
            // SetLookAt orients the target, but in this stub the look-at always turns the target
            // about the z axis.
            return DOTween.start(target, duration, () => curve(target.position, path, resolution), v => target.position = v);
        }

        private static Func<float, Vector3> line(Vector3 from, Vector3 to)
        {
            return t => from + (to - from) * t;
        }

        private static Func<float, Vector3> curve(Vector3 start, Vector3[] waypoints, int resolution)
        {
            List<Vector3> p = new List<Vector3> { start };
            p.AddRange(waypoints);
            List<Vector3> points = new List<Vector3> { start };
            List<float> lengths = new List<float> { 0 };
            for (int i = 0; i + 1 < p.Count; i++)
            {
                Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
                for (int k = 1; k <= resolution; k++)
                {
                    float s = (float)k / resolution;
                    Vector3 point = (p1 * 2 + (p2 - p0) * s + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (s * s) + (p1 * 3 - p0 - p2 * 3 + p3) * (s * s * s)) * 0.5f;
                    lengths.Add(lengths[lengths.Count - 1] + (point - points[points.Count - 1]).magnitude);
                    points.Add(point);
                }
            }
            return t =>
            {
                float at = t * lengths[lengths.Count - 1];
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < at)
                {
                    i++;
                }
                float part = lengths[i] - lengths[i - 1];
                return points.Count < 2 || part <= 0 ? points[Math.Min(i, points.Count - 1)] : points[i - 1] + (points[i] - points[i - 1]) * ((at - lengths[i - 1]) / part);
            };
        }
    }
}
