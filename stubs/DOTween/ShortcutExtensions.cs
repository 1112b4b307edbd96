// Stand-in for the DOTween tween library (DG.Tweening): the shortcut tweens on engine objects.
// Their target (what DOKill matches) is the object they are called on: the Transform, Camera,
// Material, SpriteRenderer or Graphic.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make(object target, float duration, Func<Action<float>> startup)
        {
            return DOTween.Register(new Tweener(target, duration, startup));
        }

        /// <summary>Tweens the axes of a vector that 'axes' selects (1) and leaves the others as they are then.</summary>
        static Tweener Vector(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, Vector3 axes)
        {
            return Make(target, duration, () =>
            {
                Vector3 start = get();
                return e =>
                {
                    Vector3 now = get();
                    set(now + Vector3.Scale(axes, Vector3.LerpUnclamped(start, endValue, e) - now));
                };
            });
        }

        /// <summary>
        /// Every shortcut in this stub ignores snapping; in DOTween, true rounds the tweened values
        /// to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration, Vector3.one);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, new Vector3(0f, endValue, 0f), duration, Vector3.up);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.one);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0f, 0f), duration, Vector3.right);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(0f, endValue, 0f), duration, Vector3.up);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.one);
        }

        /// <summary>Adds byValue to the local position over the duration, on top of whatever else moves it.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () =>
            {
                Vector3 applied = Vector3.zero;
                return e =>
                {
                    Vector3 now = byValue * e;
                    target.localPosition += now - applied;
                    applied = now;
                };
            });
        }

        /// <summary>Moves through the points from the current local position (CatmullRom: a smooth curve through them).</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // resolution, pathMode and gizmoColor are unused here; in DOTween, resolution sets how
            // finely a CatmullRom path is sampled and gizmoColor colours its editor gizmo.
            return Make(target, duration, () =>
            {
                var points = new Vector3[path.Length + 1];
                points[0] = target.localPosition;
                Array.Copy(path, 0, points, 1, path.Length);
                return e => target.localPosition = PathPoint(points, Mathf.Clamp01(e), pathType);
            });
        }

        static Vector3 PathPoint(Vector3[] p, float e, PathType type)
        {
            int n = p.Length - 1;
            if (n == 0) return p[0];
            // Each segment gets an equal share of the time whatever its length, so the speed
            // changes between segments; DOTween spaces a path tween by length, for an even speed.
            float u = e * n;
            int i = Math.Min((int)u, n - 1);
            float f = u - i;
            if (type == PathType.Linear) return Vector3.LerpUnclamped(p[i], p[i + 1], f);
            Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, n)];
            return 0.5f * (2f * b + (c - a) * f + (2f * a - 5f * b + 4f * c - d) * (f * f) + (3f * b - a - 3f * c + d) * (f * f * f));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }

        /// <summary>
        /// Fast: to the end angles by the shortest way. FastBeyond360: the angles themselves are
        /// tweened, so 10800 degrees is 30 turns. LocalAxisAdd: endValue is added about the local axes.
        /// </summary>
        static Tweener Rotate(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, float duration, RotateMode mode)
        {
            return Make(target, duration, () =>
            {
                Quaternion start = get();
                if (mode == RotateMode.LocalAxisAdd) return e => set(start * Quaternion.Euler(endValue * e));
                Vector3 from = start.eulerAngles, to = endValue;
                if (mode == RotateMode.Fast)
                    to = from + new Vector3(DeltaAngle(from.x, to.x), DeltaAngle(from.y, to.y), DeltaAngle(from.z, to.z));
                return e => set(Quaternion.Euler(Vector3.LerpUnclamped(from, to, e)));
            });
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Make(target, duration, DOTween.FloatTo(() => target.orthographicSize, v => target.orthographicSize = v, endValue));
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Make(target, duration, () =>
            {
                Color start = target.color;
                return e => target.color = Color.Lerp(start, endValue, e);
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>For Image, Text, RawImage and the other graphics.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        static Tweener Fade(object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return Make(target, duration, DOTween.FloatTo(() => get().a, a => { var c = get(); c.a = a; set(c); }, endValue));
        }

        /// <summary>Kills the tweens whose target is this (not Sequences); complete: they end first and fire OnComplete.</summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOKill(this Material target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
