// Stand-in for DOTween (DG.Tweening): the shortcut tweens on Transform (scale, move, rotate, path, DOKill) and
// Material (DOColor). Each one targets its object, so DOKill finds it and it is killed once that object is
// destroyed. With snapping, moved coordinates are rounded to whole numbers.
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Targeted(target, new Tweener(() => start = target.localScale,
                t => target.localScale = Vector3.LerpUnclamped(start, endValue, t), duration));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return Targeted(target, new Tweener(() => start = target.position,
                t => target.position = Snap(Vector3.LerpUnclamped(start, endValue, t), snapping), duration));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return Targeted(target, new Tweener(() => start = target.position.y, t =>
            {
                Vector3 p = target.position;
                p.y = Snap(start + (endValue - start) * t, snapping);
                target.position = p;
            }, duration));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return Targeted(target, new Tweener(() => start = target.localPosition,
                t => target.localPosition = Snap(Vector3.LerpUnclamped(start, endValue, t), snapping), duration));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return Targeted(target, new Tweener(() => start = target.localPosition.x, t =>
            {
                Vector3 p = target.localPosition;
                p.x = Snap(start + (endValue - start) * t, snapping);
                target.localPosition = p;
            }, duration));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return Targeted(target, new Tweener(() => start = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                p.y = Snap(start + (endValue - start) * t, snapping);
                target.localPosition = p;
            }, duration));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        // The path starts where the transform is when the tween starts and passes through every waypoint.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // gizmoColor and pathMode are accepted but never read here. In DOTween, gizmoColor
            // only colours the path drawn in the editor's scene view, so the positions this tween
            // sets are unaffected.
            Path p = null;
            return Targeted(target, new Tweener(() => p = new Path(target.position, path, pathType, resolution),
                t => target.position = p.PointAt(t), duration));
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Path p = null;
            return Targeted(target, new Tweener(() => p = new Path(target.localPosition, path, pathType, resolution),
                t => target.localPosition = p.PointAt(t), duration));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            Color start = Color.white;
            return Targeted(target, new Tweener(() => start = target.GetColor(property), t => target.SetColor(property,
                new Color(start.r + (endValue.r - start.r) * t, start.g + (endValue.g - start.g) * t,
                    start.b + (endValue.b - start.b) * t, start.a + (endValue.a - start.a) * t)), duration));
        }

        private static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = endValue;
            return Targeted(target, new Tweener(() =>
            {
                start = (local ? target.localRotation : target.rotation).eulerAngles;
                end = endValue;
                if (mode == RotateMode.Fast)
                {
                    end = new Vector3(start.x + DeltaAngle(start.x, endValue.x), start.y + DeltaAngle(start.y, endValue.y),
                        start.z + DeltaAngle(start.z, endValue.z));
                }
            }, t =>
            {
                Quaternion q = Quaternion.Euler(Vector3.LerpUnclamped(start, end, t));
                if (local)
                {
                    target.localRotation = q;
                }
                else
                {
                    target.rotation = q;
                }
            }, duration));
        }

        // The signed shortest turn from one angle to another, in (-180, 180].
        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d <= -180f)
            {
                d += 360f;
            }
            return d;
        }

        private static Tweener Targeted(object target, Tweener t)
        {
            t.target = target;
            return t;
        }

        private static float Snap(float v, bool snapping)
        {
            return snapping ? (float) System.Math.Round(v) : v;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
        }
    }
}
