/*
 * Extension methods that start a spiral motion tween, on a Transform's local position or on a
 * Rigidbody's world position. Both overloads first replace a near-zero speed and a missing or zero
 * axis with defaults. They then build a tween through DOTween.To with the spiral plugin instance,
 * passing the axis as the end value. Finally they copy the remaining arguments into the tween's
 * plugin options and return it. The static constructor runs before either shortcut is first used.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    /// <summary>
    /// Shortcuts for <see cref="DOTweenPro"/> plugins.
    /// Available only with DOTweenPro
    /// </summary>
    public static class DOTweenProShortcuts
    {
        /// <summary>
        /// The runtime calls this once, before any member of the class is first used.
        /// </summary>
        static DOTweenProShortcuts()
        {
            new DG.Tweening.Plugins.SpiralPlugin();
        }

        #region Special

        public static Tweener DOSpiral(
            this Transform target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand,
            float speed = 1, float frequency = 10, float depth = 0, bool snapping = false
            )
        {
            // A speed approximately equal to zero is replaced by 1, so passing 0 behaves like the
            // default speed.
            if (Mathf.Approximately(speed, 0)) speed = 1;
            // With no axis, or Vector3.zero, the spiral runs around Vector3.forward, for example
            // DOSpiral(t, 2f) spirals around the local z axis.
            if (!axis.HasValue || axis.HasValue && axis.Value == Vector3.zero) axis = Vector3.forward;
            TweenerCore<Vector3, Vector3, SpiralOptions> t = DOTween.To(DG.Tweening.Plugins.SpiralPlugin.Get(), () => target.localPosition, x => target.localPosition = x, axis.Value, duration)
                .SetTarget(target);
            // The options are filled in after the tween is created, and the returned tween carries
            // these values.
            t.plugOptions.mode = mode;
            t.plugOptions.speed = speed;
            t.plugOptions.frequency = frequency;
            t.plugOptions.depth = depth;
            t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener DOSpiral(
            this Rigidbody target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand,
            float speed = 1, float frequency = 10, float depth = 0, bool snapping = false
            )
        {
            if (Mathf.Approximately(speed, 0)) speed = 1;
            if (!axis.HasValue || axis.HasValue && axis.Value == Vector3.zero) axis = Vector3.forward;
            // Unlike the Transform overload, this reads world position and writes through
            // MovePosition rather than setting localPosition.
            TweenerCore<Vector3, Vector3, SpiralOptions> t = DOTween.To(DG.Tweening.Plugins.SpiralPlugin.Get(), () => target.position, target.MovePosition, axis.Value, duration)
                .SetTarget(target);
            t.plugOptions.mode = mode;
            t.plugOptions.speed = speed;
            t.plugOptions.frequency = frequency;
            t.plugOptions.depth = depth;
            t.plugOptions.snapping = snapping;
            return t;
        }

        #endregion
    }
}
