// Stand-in for DOTween Pro's spiral plugin (DG.Tweening.Plugins; not available here): the target
// leaves its start point along a spiral around the axis given as the end value.
using System;
using UnityEngine;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Options
{
    public struct SpiralOptions
    {
        public SpiralMode mode;
        public float speed, frequency, depth;
        public bool snapping;
    }
}

namespace DG.Tweening.Plugins
{
    public class SpiralPlugin : ABSTweenPlugin<Vector3, Vector3, SpiralOptions>
    {
        static SpiralPlugin instance;

        public SpiralPlugin() { instance = this; }

        public static ABSTweenPlugin<Vector3, Vector3, SpiralOptions> Get() { return instance; }

        // After t seconds (Expand): the radius is speed * t, the angle frequency * t turns, and the
        // point has moved depth * t along the axis; snapping rounds to whole units.
        internal override Vector3 Evaluate(SpiralOptions o, Vector3 start, Vector3 axis, float t)
        {
            Vector3 n = axis.normalized;
            Vector3 u = Vector3.Cross(Math.Abs(n.y) < 0.99f ? Vector3.up : Vector3.right, n).normalized;
            Vector3 v = Vector3.Cross(n, u);
            float angle = 2 * Mathf.PI * o.frequency * t;
            Vector3 p = start + n * (o.depth * t) + (u * MathF.Cos(angle) + v * MathF.Sin(angle)) * (o.speed * t);
            return o.snapping ? new Vector3(MathF.Round(p.x), MathF.Round(p.y), MathF.Round(p.z)) : p;
        }
    }
}
