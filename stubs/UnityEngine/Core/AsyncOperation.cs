// Stand-in for UnityEngine.AsyncOperation (Unity engine); written for this project, no Unity code.
using System;

namespace UnityEngine
{
    // A coroutine that yields an AsyncOperation waits until isDone. Subclasses (scene loads, web requests)
    // either call SetDone() or override isDone/progress; the frame loop polls every live operation once per
    // frame (calling EngineTick) and raises `completed` once isDone turns true.
    public class AsyncOperation : YieldInstruction
    {
        bool m_Done, m_CompletedRaised;
        float m_Progress;
        Action<AsyncOperation> m_Completed;

        public AsyncOperation() { allowSceneActivation = true; EngineLoop.TrackOperation(this); }

        public virtual bool isDone { get { return m_Done; } }
        public virtual float progress { get { return m_Done ? 1f : m_Progress; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; }
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_CompletedRaised) { value(this); return; }
                m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        protected internal void SetDone() { m_Done = true; m_Progress = 1f; }
        protected internal void SetProgress(float p) { m_Progress = p; }
        internal virtual void EngineTick() { }

        // Returns true once the operation is done and `completed` has been raised.
        internal bool Poll()
        {
            if (!m_CompletedRaised)
            {
                try { EngineTick(); } catch (Exception e) { Debug.LogException(e); }
                if (!isDone) return false;
                m_CompletedRaised = true;
                Action<AsyncOperation> c = m_Completed;
                m_Completed = null;
                if (c != null)
                {
                    try { c(this); } catch (Exception e) { Debug.LogException(e); }
                }
            }
            return true;
        }
    }
}
