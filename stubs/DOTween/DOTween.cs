// Stand-in for DOTween (DG.Tweening): scale tweens on a Transform, run by the stand-in engine's
// frame loop on simulated time (linear, whatever the ease), calling onComplete when they end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal object Id;
        internal float Duration;
        internal float Elapsed;
    }

    public class Tweener : Tween
    {
        internal Transform Target;
        internal Vector3 From;
        internal Vector3 To;
    }

    public static class DOTween
    {
        static readonly List<Tweener> _tweens = new List<Tweener>();

        /// <summary>Kills the tweens with the id, without completing them; returns how many.</summary>
        public static int Kill(object targetOrId)
        {
            return _tweens.RemoveAll(t => Equals(t.Id, targetOrId));
        }

        internal static Tweener Add(Tweener tween)
        {
            _tweens.Add(tween);
            return tween;
        }

        /// <summary>Called by the engine once a frame with its time step; a tween starts from where its target is on its first frame.</summary>
        internal static void Step(float dt)
        {
            foreach (Tweener t in _tweens.ToArray())
            {
                if (!_tweens.Contains(t)) { continue; }
                if (t.Target == null)
                {
                    _tweens.Remove(t);
                    continue;
                }
                if (t.Elapsed == 0f) { t.From = t.Target.localScale; }
                t.Elapsed += dt;
                float f = Math.Min(1f, t.Elapsed / t.Duration);
                t.Target.localScale = t.From + (t.To - t.From) * f;
                if (f < 1f - 1e-5f) { continue; }
                _tweens.Remove(t);
                t.Target.localScale = t.To;
                if (t.onComplete == null) { continue; }
                try { t.onComplete(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Clear() { _tweens.Clear(); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener { Target = target, To = endValue, Duration = duration });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.Id = id;
            return t;
        }
    }
}
