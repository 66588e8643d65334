// Stand-in for DOTween (DG.Tweening): scale tweens on a Transform and delayed calls, run by the
// stand-in engine's frame loop on simulated time (linear, whatever the ease), calling onComplete
// when they end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear }

    public class Tween
    {
        public TweenCallback onComplete;
        internal object Id;
        internal float Duration;
        internal float Elapsed;

        /// <summary>Whether the tween still runs (its target, if any, is alive).</summary>
        internal virtual bool Alive() { return true; }

        /// <summary>Moves the tween to fraction f (0..1] of its duration.</summary>
        internal virtual void Apply(float f) { }
    }

    public class Tweener : Tween
    {
        internal Transform Target;
        internal Vector3 From;
        internal Vector3 To;

        internal override bool Alive() { return Target != null; }

        internal override void Apply(float f)
        {
            if (Elapsed == 0f) { From = Target.localScale; }
            Target.localScale = f >= 1f ? To : From + (To - From) * f;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();

        /// <summary>Kills the tweens with the id or target, without completing them; returns how many.</summary>
        public static int Kill(object targetOrId)
        {
            return _tweens.RemoveAll(t => Equals(t.Id, targetOrId) || (t is Tweener w && ReferenceEquals(w.Target, targetOrId)));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            _tweens.Add(tween);
            return tween;
        }

        /// <summary>Called by the engine once a frame with its time step; a tween starts from where its target is on its first frame.</summary>
        internal static void Step(float dt)
        {
            foreach (Tween t in _tweens.ToArray())
            {
                if (!_tweens.Contains(t)) { continue; }
                if (!t.Alive())
                {
                    _tweens.Remove(t);
                    continue;
                }
                float f = Math.Min(1f, (t.Elapsed + dt) / t.Duration);
                if (f >= 1f - 1e-5f) { f = 1f; }
                t.Apply(f);
                t.Elapsed += dt;
                if (f < 1f) { continue; }
                _tweens.Remove(t);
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

        /// <summary>Kills the target's tweens, without completing them; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target);
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back once the delay has passed in simulated time.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(new Tween { Duration = delay, onComplete = callback });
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
