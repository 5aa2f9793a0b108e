// Stand-in for DOTween (DG.Tweening), not DOTween: Transform.DOScale over game frames and
// OnComplete, the only calls the game makes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal TweenCallback onComplete;

        internal static void StepAll(float deltaTime)
        {
            foreach (Tween t in running.ToList())
                t.Step(deltaTime);
        }

        void Step(float deltaTime)
        {
            if (target == null)
            {
                running.Remove(this);
                return;
            }
            elapsed += deltaTime;
            // Scale moves linearly here, while DOTween eases with OutQuad by default.
            float k = duration <= 0 ? 1f : Math.Min(1f, elapsed / duration);
            target.localScale = Vector3.Lerp(from, to, k);
            if (k >= 1f)
            {
                running.Remove(this);
                if (onComplete != null)
                    onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            var tween = new Tweener { target = target, from = target.localScale, to = Vector3.one * endValue, duration = duration };
            Tween.running.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
