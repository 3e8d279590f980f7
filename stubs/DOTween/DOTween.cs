// Stand-in for DOTween (DG.Tweening; not available here): tweens built by DOTween.To advance in
// the stand-in player loop.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum SpiralMode { Expand }

    public abstract class Tween
    {
        internal float duration, elapsed;

        // Moves the tween on by dt seconds; true once it has reached its end.
        internal bool Advance(float dt)
        {
            elapsed = Mathf.Min(elapsed + dt, duration);
            Apply();
            return elapsed >= duration;
        }

        internal abstract void Apply();
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        // Every frame, after the behaviours' Update, each live tween moves on by the frame's deltaTime.
        static DOTween()
        {
            Engine.Ticked += () =>
            {
                foreach (var t in tweens.ToArray())
                    if (t.Advance(Time.deltaTime)) tweens.Remove(t);
            };
        }

        public static TweenerCore<T1, T2, TPlugOptions> To<T1, T2, TPlugOptions>(ABSTweenPlugin<T1, T2, TPlugOptions> plugin,
            DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration) where TPlugOptions : struct
        {
            var t = new TweenerCore<T1, T2, TPlugOptions> { plugin = plugin, getter = getter, setter = setter, endValue = endValue, duration = duration };
            tweens.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        // Nothing reads a tween's target here (no kill by target), so it is not kept.
        public static T SetTarget<T>(this T t, object target) where T : Tween { return t; }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public TPlugOptions plugOptions;
        internal ABSTweenPlugin<T1, T2, TPlugOptions> plugin;
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T2 endValue;
        T1 startValue;
        bool started;

        // The start value is read when the tween first runs, as DOTween does.
        internal override void Apply()
        {
            if (!started) { startValue = getter(); started = true; }
            setter(plugin.Evaluate(plugOptions, startValue, endValue, elapsed));
        }
    }
}

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        // The value at `elapsed` seconds into the tween.
        internal abstract T1 Evaluate(TPlugOptions options, T1 startValue, T2 endValue, float elapsed);
    }
}
