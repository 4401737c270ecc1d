// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (namespace DG.Tweening); written for this project from DOTween's documented behaviour, no DOTween code.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (Usable(t)) t.m_Ease = ease;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, t == null ? LoopType.Restart : t.m_LoopType);
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!Usable(t) || t.m_Started || t.m_Nested) return t;
            t.m_Loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.m_LoopType = loopType;
            return t;
        }
        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (Usable(t) && !t.m_Started) t.m_Relative = true;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (Usable(t) && !t.m_Started && !t.m_Nested) t.m_Delay = delay;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Usable(t)) t.onComplete = action;
            return t;
        }

        // path tweens only (DOPath); other tweens are returned unchanged
        public static Tweener SetOptions(this Tweener t, bool closePath)
        {
            // Only the close-path flag is taken here: DOTween's path SetOptions also accepts
            // position and rotation axis locks, and its other tween kinds have SetOptions
            // overloads of their own, which this stub does not have.
            PathTweener path = t as PathTweener;
            if (path != null && !path.m_Started) path.m_ClosePath = closePath;
            return t;
        }
        public static Tweener SetLookAt(this Tweener t, Vector3 lookAtPosition)
        {
            // Only a fixed look-at point is offered: DOTween also takes optional forward and up
            // directions here and has overloads that look at a transform or look ahead along the
            // path.
            PathTweener path = t as PathTweener;
            if (path != null)
            {
                path.m_HasLookAt = true;
                path.m_LookAt = lookAtPosition;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (Usable(s) && !s.m_Started) s.Add(0f, t, true);
            return s;
        }
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (Usable(s) && !s.m_Started) s.Add(s.LastInsert, t, false);
            return s;
        }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (Usable(s) && !s.m_Started) s.Add(atPosition, t, false);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (Usable(s) && !s.m_Started && callback != null) s.AddCallback(atPosition, callback);
            return s;
        }

        internal static bool Usable(Tween t)
        {
            if (t == null) return false;
            if (!t.m_Active) Debug.LogWarning("DOTween: this tween was killed and can no longer be used");
            return t.m_Active;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!TweenSettingsExtensions.Usable(t) || t.m_Nested) return;
            if (complete && t.m_Loops >= 0) t.Goto(t.FullDuration);
            t.Kill();
        }
        public static T Pause<T>(this T t) where T : Tween
        {
            if (TweenSettingsExtensions.Usable(t) && !t.m_Nested) t.m_Playing = false;
            return t;
        }
        public static T Play<T>(this T t) where T : Tween
        {
            if (TweenSettingsExtensions.Usable(t) && !t.m_Nested) t.m_Playing = true;
            return t;
        }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!TweenSettingsExtensions.Usable(t) || t.m_Nested) return;
            if (changeDelayTo >= 0f) t.m_Delay = changeDelayTo;
            if (includeDelay) t.m_DelayElapsed = 0f;
            t.Goto(0f);
            t.m_Complete = false;
            t.m_Playing = true;
        }
        public static bool IsPlaying(this Tween t)
        {
            return TweenSettingsExtensions.Usable(t) && t.m_Playing && !t.m_Complete;
        }
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (!TweenSettingsExtensions.Usable(t)) return 0f;
            return includeLoops ? t.FullDuration : t.m_Duration;
        }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (!TweenSettingsExtensions.Usable(t)) return 0f;
            return includeLoops ? t.m_Position : t.m_Position - t.m_Loop * t.m_Duration;
        }
    }
}
