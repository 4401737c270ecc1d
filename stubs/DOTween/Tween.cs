// Stand-in for DOTween's tween types (Tween, Tweener, Sequence, callbacks and enums, namespace DG.Tweening); written for this project from DOTween's documented behaviour, no DOTween code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only eight eases exist here, while DOTween's Ease enum has many more (InQuad, OutBack,
    /// InElastic and others).
    /// </summary>
    public enum Ease { Linear, OutSine, InOutSine, OutQuad, InCubic, OutCubic, InOutQuart, Flash }
    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub leaves out, so only Restart and Yoyo
    /// loops can be set.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    // A tween: one loop lasts m_Duration; m_Position runs over all loops (the delay not included).
    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal object m_Target;
        internal float m_Duration, m_Delay, m_DelayElapsed, m_Position;
        internal int m_Loops = 1, m_Loop;
        internal LoopType m_LoopType;
        internal Ease m_Ease;
        internal bool m_Relative, m_Active = true, m_Playing = true, m_Started, m_Complete, m_Nested;

        internal float FullDuration { get { return m_Loops < 0 ? Mathf.Infinity : m_Duration * m_Loops; } }

        internal virtual void Startup() { m_Started = true; }
        // Shows the tween at a time inside one loop (0..m_Duration).
        internal abstract void ApplyAt(float time);

        void ApplyLoop(float loopTime)
        {
            ApplyAt(m_LoopType == LoopType.Yoyo && m_Loop % 2 == 1 ? m_Duration - loopTime : loopTime);
        }

        // Goes to a position (loops included); going forwards it passes every loop end, and fires onComplete at the end.
        internal void Goto(float to)
        {
            if (!m_Started) Startup();
            float full = FullDuration;
            to = Mathf.Clamp(to, 0f, full);
            if (to < m_Position)
            {
                m_Loop = m_Duration > 0f ? Mathf.Min((int)(to / m_Duration), m_Loops < 0 ? int.MaxValue : m_Loops - 1) : 0;
                ApplyLoop(to - m_Loop * m_Duration);
                m_Position = to;
                m_Complete = false;
                return;
            }
            if (to == m_Position && (m_Complete || to < full)) return;
            while (true)
            {
                float loopEnd = (m_Loop + 1) * m_Duration;
                if (to < loopEnd || m_Duration <= 0f || (m_Loops >= 0 && m_Loop >= m_Loops - 1))
                {
                    ApplyLoop(Mathf.Min(to, loopEnd) - m_Loop * m_Duration);
                    break;
                }
                ApplyLoop(m_Duration);
                m_Loop++;
                if (m_LoopType == LoopType.Restart) ApplyAt(0f);
            }
            m_Position = to;
            if (to >= full && !m_Complete)
            {
                m_Complete = true;
                if (onComplete != null) onComplete();
            }
        }

        // One frame of a tween that plays on its own.
        internal void Update(float deltaTime)
        {
            if (!m_Playing || m_Complete) return;
            if (m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += deltaTime;
                if (m_DelayElapsed < m_Delay) return;
                deltaTime = m_DelayElapsed - m_Delay;
            }
            Goto(m_Position + deltaTime);
            if (m_Complete) Kill();
        }

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = m_Target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal virtual void Kill()
        {
            m_Active = false;
            m_Playing = false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { m_Ease = Ease.OutQuad; }
    }

    // A tweener of one value, read by a getter at start-up and written by a setter.
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly Func<T, T, float, T> m_Lerp;
        readonly Func<T, T, T> m_Add;
        readonly Func<T, T, T> m_EndAtStartup;
        T m_Start, m_End;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> endAtStartup = null)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_End = endValue;
            m_Duration = duration;
            m_Lerp = lerp;
            m_Add = add;
            m_EndAtStartup = endAtStartup;
        }

        internal override void Startup()
        {
            base.Startup();
            m_Start = m_Getter();
            if (m_Relative) m_End = m_Add(m_Start, m_End);
            else if (m_EndAtStartup != null) m_End = m_EndAtStartup(m_Start, m_End);
        }

        internal override void ApplyAt(float time)
        {
            if (TargetDestroyed()) return;
            float t = m_Duration > 0f ? EaseCurve.Evaluate(m_Ease, time / m_Duration) : 1f;
            m_Setter(m_Lerp(m_Start, m_End, t));
        }
    }

    // A timeline of tweens: each nested tween starts at its place and takes its start values when the sequence first reaches it.
    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> m_Items = new List<Item>();
        float m_Time, m_LastInsert;

        internal Sequence() { m_Ease = Ease.Linear; }

        internal void AddCallback(float at, TweenCallback callback)
        {
            Place(new Item { at = at, callback = callback });
        }
        internal void Add(float at, Tween t, bool append)
        {
            if (t == null || !t.m_Active || t.m_Nested) return;
            TweenManager.Remove(t);
            t.m_Nested = true;
            if (t.m_Loops < 0) t.m_Loops = 1;
            if (append) at = m_Duration;
            m_LastInsert = at;
            at += t.m_Delay;
            t.m_Delay = 0f;
            Place(new Item { at = at, tween = t });
        }
        void Place(Item item)
        {
            int i = m_Items.Count;
            while (i > 0 && m_Items[i - 1].at > item.at) i--;
            m_Items.Insert(i, item);
            m_Duration = Mathf.Max(m_Duration, item.at + (item.tween != null ? item.tween.FullDuration : 0f));
        }
        internal float LastInsert { get { return m_LastInsert; } }

        internal override void ApplyAt(float time)
        {
            if (m_Duration > 0f) time = EaseCurve.Evaluate(m_Ease, time / m_Duration) * m_Duration;
            if (time >= m_Time)
            {
                for (int i = 0; i < m_Items.Count; i++)
                {
                    Item it = m_Items[i];
                    if (it.callback != null)
                    {
                        // a callback fires when the playhead passes it going forwards
                        if ((m_Time < it.at && time >= it.at) || (it.at == 0f && m_Time == 0f && time > 0f)) it.callback();
                    }
                    else if (time >= it.at && it.tween.m_Active) it.tween.Goto(time - it.at);
                }
            }
            else
            {
                for (int i = m_Items.Count - 1; i >= 0; i--)
                {
                    Item it = m_Items[i];
                    if (it.tween != null && it.tween.m_Started && it.tween.m_Active) it.tween.Goto(Mathf.Max(0f, time - it.at));
                }
            }
            m_Time = time;
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Item it in m_Items) if (it.tween != null) it.tween.Kill();
        }
    }
}
