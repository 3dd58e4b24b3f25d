// Stand-in for DOTween's shortcut tweens and DOVirtual (DG.Tweening; the plug-in is not available
// here), written from the callers in src/: each shortcut reads its start value when the tween
// starts and takes the object it was called on as target (for DOKill, Kill and IsTweening).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        #region Transform

        // snapping (whole-number positions) is only ever passed as false.
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Move(t, false, endValue, duration);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            MoveAxis(t, false, 0, endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            MoveAxis(t, false, 1, endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Move(t, true, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            MoveAxis(t, true, 0, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            MoveAxis(t, true, 1, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, true, endValue, duration, mode);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.localScale, e => t.localScale = Lerp(from, endValue, e));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.localScale,
                e => t.localScale = from + punch * Punch(e, vibrato * duration, elasticity));
        }

        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.localPosition,
                e => t.localPosition = from + punch * Punch(e, vibrato * duration, 1));
        }

        /// <summary>Shakes the local rotation by up to strength degrees per axis.</summary>
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            Quaternion from = default;
            Vector3[] keys = null;
            return new Tweener(t, duration, () =>
            {
                from = t.localRotation;
                keys = ShakeKeys(strength, vibrato * duration, randomness);
            }, e => t.localRotation = from * Quaternion.Euler(Shake(keys, e)));
        }

        /// <summary>Moves through the waypoints from the current position at an even speed; for
        /// CatmullRom along a curve through them, resolution points per segment. pathMode only
        /// matters for look-at, which the callers do not use.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            Vector3[] points = null;
            return new Tweener(t, duration, () => points = PathPoints(t.position, path, pathType, resolution),
                e => t.position = PointAlong(points, e));
        }

        #endregion

        #region Other components

        /// <summary>Shakes the camera's local position by up to strength per axis.</summary>
        public static Tweener DOShakePosition(this Camera camera, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            Transform t = camera.transform;
            Vector3 from = default;
            Vector3[] keys = null;
            return new Tweener(camera, duration, () =>
            {
                from = t.localPosition;
                keys = ShakeKeys(strength, vibrato * duration, randomness);
            }, e => t.localPosition = from + Shake(keys, e));
        }

        public static Tweener DOOrthoSize(this Camera camera, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(camera, duration, () => from = camera.orthographicSize,
                e => camera.orthographicSize = Lerp(from, endValue, e));
        }

        public static Tweener DOFade(this SpriteRenderer renderer, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(renderer, duration, () => from = renderer.color.a, e =>
            {
                Color c = renderer.color;
                c.a = Lerp(from, endValue, e);
                renderer.color = c;
            });
        }

        public static Tweener DOIntensity(this Light light, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(light, duration, () => from = light.intensity, e => light.intensity = Lerp(from, endValue, e));
        }

        public static Tweener DOMove(this Rigidbody2D body, Vector2 endValue, float duration)
        {
            Vector2 from = default;
            return new Tweener(body, duration, () => from = body.position,
                e => body.MovePosition(from + (endValue - from) * e));
        }

        /// <summary>Kills the tweens whose target is this component.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        #endregion

        #region Helpers

        private static float Lerp(float a, float b, float t) => a + (b - a) * t;

        // Unclamped, so elastic and back eases overshoot.
        private static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        private static Tweener Move(Transform t, bool local, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = local ? t.localPosition : t.position, e =>
            {
                Vector3 v = Lerp(from, endValue, e);
                if (local) t.localPosition = v; else t.position = v;
            });
        }

        // Tweens only x (axis 0) or y (axis 1), so the other axes stay free for other tweens.
        private static Tweener MoveAxis(Transform t, bool local, int axis, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(t, duration, () =>
            {
                Vector3 v = local ? t.localPosition : t.position;
                from = axis == 0 ? v.x : v.y;
            }, e =>
            {
                Vector3 v = local ? t.localPosition : t.position;
                if (axis == 0) v.x = Lerp(from, endValue, e); else v.y = Lerp(from, endValue, e);
                if (local) t.localPosition = v; else t.position = v;
            });
        }

        // Fast turns each euler angle the shorter way to the end value; LocalAxisAdd adds the
        // given angles around the object's own axes.
        private static Tweener Rotate(Transform t, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion from = default;
            Vector3 fromEuler = default, change = endValue;
            return new Tweener(t, duration, () =>
            {
                from = local ? t.localRotation : t.rotation;
                fromEuler = from.eulerAngles;
                if (mode == RotateMode.Fast)
                {
                    change = new Vector3(Shorter(endValue.x - fromEuler.x), Shorter(endValue.y - fromEuler.y),
                        Shorter(endValue.z - fromEuler.z));
                }
            }, e =>
            {
                Quaternion q = mode == RotateMode.LocalAxisAdd ? from * Quaternion.Euler(change * e) : Quaternion.Euler(fromEuler + change * e);
                if (local) t.localRotation = q; else t.rotation = q;
            });
        }

        private static float Shorter(float degrees)
        {
            degrees %= 360;
            return degrees > 180 ? degrees - 360 : degrees <= -180 ? degrees + 360 : degrees;
        }

        // A swing that starts and ends at 0: swings half-oscillations over the tween, shrinking
        // to nothing, with the swings back past 0 scaled by elasticity.
        private static float Punch(float position, float swings, float elasticity)
        {
            float s = MathF.Sin(position * MathF.PI * Math.Max(1, swings)) * (1 - position);
            return s < 0 ? s * elasticity : s;
        }

        // Offsets to pass through, one per shake, the first and last zero: each turns round from
        // the last by 180 degrees give or take up to randomness in the x-y plane (z just flips),
        // shrinking from full strength towards the end.
        private static Vector3[] ShakeKeys(Vector3 strength, float shakes, float randomness)
        {
            int n = Math.Max(2, (int)shakes);
            var keys = new Vector3[n + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                float r = angle * Mathf.Deg2Rad, fade = 1 - (float)i / n;
                keys[i] = new Vector3(strength.x * MathF.Cos(r), strength.y * MathF.Sin(r), i % 2 == 0 ? -strength.z : strength.z) * fade;
            }
            return keys;
        }

        private static Vector3 Shake(Vector3[] keys, float position)
        {
            float x = Math.Clamp(position, 0, 1) * (keys.Length - 1);
            int i = Math.Min((int)x, keys.Length - 2);
            return Lerp(keys[i], keys[i + 1], x - i);
        }

        private static Vector3[] PathPoints(Vector3 start, Vector3[] path, PathType pathType, int resolution)
        {
            var waypoints = new List<Vector3> { start };
            waypoints.AddRange(path);
            if (pathType == PathType.Linear) return waypoints.ToArray();
            var points = new List<Vector3> { start };
            for (int i = 0; i < waypoints.Count - 1; i++)
            {
                Vector3 p0 = waypoints[Math.Max(i - 1, 0)], p1 = waypoints[i], p2 = waypoints[i + 1];
                Vector3 p3 = waypoints[Math.Min(i + 2, waypoints.Count - 1)];
                for (int k = 1; k <= resolution; k++)
                {
                    float s = (float)k / resolution;
                    points.Add(0.5f * (2 * p1 + (p2 - p0) * s + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (s * s)
                        + (3 * p1 - p0 - 3 * p2 + p3) * (s * s * s)));
                }
            }
            return points.ToArray();
        }

        // The point at the given fraction of the polyline's length.
        private static Vector3 PointAlong(Vector3[] points, float position)
        {
            float total = 0;
            for (int i = 0; i < points.Length - 1; i++) total += Vector3.Distance(points[i], points[i + 1]);
            float d = position * total;
            for (int i = 0; i < points.Length - 1; i++)
            {
                float segment = Vector3.Distance(points[i], points[i + 1]);
                if (d <= segment || i == points.Length - 2) return segment > 0 ? Lerp(points[i], points[i + 1], d / segment) : points[i + 1];
                d -= segment;
            }
            return points[points.Length - 1];
        }

        #endregion
    }

    public static class DOVirtual
    {
        /// <summary>Calls back once after delay seconds of game time (the time scale is never changed here,
        /// so ignoreTimeScale makes no difference).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new Tweener(null, delay, null, e => { }).SetEase(Ease.Linear).OnStepComplete(callback);

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            new Tweener(null, duration, null, e => onVirtualUpdate(from + (to - from) * e));
    }
}
