// Stand-in for UnityEngine.Events.UnityEventBase/UnityEvent/UnityEvent<T0> (Unity engine); written for this project, no Unity code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    // Runtime listeners only, called in the order they were added; removing during Invoke takes effect next time.
    // Instantiate copies no listener (the cloner skips delegates), as Unity drops runtime listeners.
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }
        protected void RemoveCall(Delegate call)
        {
            for (int i = m_Calls.Count - 1; i >= 0; i--)
                if (m_Calls[i].Equals(call)) { m_Calls.RemoveAt(i); return; }
        }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        protected Delegate[] Snapshot() { return m_Calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }
}
