// Stand-in for DOTween's DOTween class, its tween manager and its easing curves (namespace DG.Tweening); written for this project from DOTween's documented behaviour, no DOTween code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { TweenManager.Touch(); }

        public static Sequence Sequence() { return TweenManager.Add(new Sequence()); }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b));
        }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b));
        }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Color>(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b));
        }
    }

    // Plays the tweens that are not nested in a sequence, on the engine's simulated time, at the start of every frame.
    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager() { EngineHost.FrameStarted += Update; }
        internal static void Touch() { }

        internal static T Add<T>(T t) where T : Tween
        {
            s_Tweens.Add(t);
            return t;
        }
        internal static void Remove(Tween t) { s_Tweens.Remove(t); }

        static void Update()
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Active) continue;
                if (t.TargetDestroyed()) { t.Kill(); continue; }
                try { t.Update(Time.deltaTime); }
                catch (Exception e)
                {
                    // safe mode: a tween whose getter, setter or callback throws is killed
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                    t.Kill();
                }
            }
            s_Tweens.RemoveAll(x => !x.m_Active);
        }
    }

    internal static class EaseCurve
    {
        const float Amplitude = 1.70158f;   // DOTween's default overshoot, for Flash the number of flashes (rounded up)

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutQuart:
                    if (t < 0.5f) return 8f * t * t * t * t;
                    t -= 1f;
                    return 1f - 8f * t * t * t * t;
                case Ease.Flash:
                    // flashes between start and end: an odd number of flashes ends on the end value, an even one on the start value
                    int flashes = Mathf.CeilToInt(Amplitude);
                    if (t >= 1f) return flashes % 2 == 1 ? 1f : 0f;
                    float step = t * flashes;
                    int index = (int)step;
                    float local = step - index;
                    return index % 2 == 0 ? local : 1f - local;
                default: return -t * (t - 2f);   // OutQuad, DOTween's default
            }
        }
    }
}
