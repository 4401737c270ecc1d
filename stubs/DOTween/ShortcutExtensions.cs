// Stand-in for DOTween's ShortcutExtensions on Transform (namespace DG.Tweening); written for this project from DOTween's documented behaviour, no DOTween code.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.position, x => target.position = x, endValue, duration);
        }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
        }
        // rotations take the shortest way on each axis to the end angles
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, () => target.eulerAngles, x => target.rotation = Quaternion.Euler(x), endValue, duration);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(target, () => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), endValue, duration);
        }
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Tweener t = TweenManager.Add(new TweenerCore<Quaternion>(() => target.rotation, x => target.rotation = x, Quaternion.identity, duration,
                Quaternion.SlerpUnclamped, (a, b) => b * a, (start, end) => Quaternion.LookRotation(towards - target.position)));
            t.m_Target = target;
            return t;
        }

        // the path starts at the transform's world position and passes the waypoints (world positions)
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType)
        {
            // pathType is not passed on in this stub, so every path type plays alike, whereas
            // DOTween shapes the path by it (straight lines or curves).
            return TweenManager.Add(new PathTweener(target, path, duration));
        }

        static Tweener Rotate(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Tweener t = TweenManager.Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b,
                (start, end) => new Vector3(start.x + Mathf.DeltaAngle(start.x, end.x), start.y + Mathf.DeltaAngle(start.y, end.y), start.z + Mathf.DeltaAngle(start.z, end.z))));
            t.m_Target = target;
            return t;
        }
        internal static Tweener Make(Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Tweener t = TweenManager.Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b));
            t.m_Target = target;
            return t;
        }
        internal static Tweener Make(Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            Tweener t = TweenManager.Add(new TweenerCore<float>(getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b));
            t.m_Target = target;
            return t;
        }
    }
}
