// Stand-in for DOTween (DG.Tweening): scale tweens on a Transform, run by the stand-in engine's
// frame loop on simulated time (linear, whatever the ease), calling onComplete when they end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, OutBack }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal object Id;
        internal Ease Ease = Ease.OutQuad;
        internal float Duration;
        internal float Elapsed;
        internal bool Killed;

        /// <summary>Moves the tween to the fraction (0..1) of its way.</summary>
        internal abstract void Apply(float fraction);
        internal abstract bool TargetGone { get; }
    }

    public abstract class Tweener : Tween
    {
    }

    sealed class ScaleTween : Tweener
    {
        public Transform Target;
        public Vector3 From;
        public Vector3 To;

        internal override bool TargetGone { get { return Target == null; } }

        internal override void Apply(float f)
        {
            if (f <= 0f) { From = Target.localScale; }
            Target.localScale = From + (To - From) * f;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();

        /// <summary>Kills the tweens with the id (without completing them); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.Killed || !Equals(t.Id, targetOrId)) { continue; }
                if (complete) { Finish(t); }
                else
                {
                    t.Killed = true;
                    _tweens.Remove(t);
                }
                count++;
            }
            return count;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            _tweens.Add(tween);
            return tween;
        }

        /// <summary>Called by the engine once a frame with its time step.</summary>
        internal static void Step(float dt)
        {
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.Killed) { continue; }
                if (t.TargetGone)
                {
                    t.Killed = true;
                    _tweens.Remove(t);
                    continue;
                }
                if (t.Elapsed == 0f) { t.Apply(0f); }
                t.Elapsed += dt;
                if (t.Elapsed >= t.Duration - 1e-5f) { Finish(t); }
                else { t.Apply(t.Elapsed / t.Duration); }
            }
        }

        static void Finish(Tween t)
        {
            t.Killed = true;
            _tweens.Remove(t);
            if (t.TargetGone) { return; }
            t.Apply(1f);
            if (t.onComplete == null) { return; }
            try { t.onComplete(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Clear() { _tweens.Clear(); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new ScaleTween { Target = target, To = endValue, Duration = duration });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.Ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.Id = id;
            return t;
        }
    }
}
