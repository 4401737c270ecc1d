// Stand-in for UnityEngine.CustomYieldInstruction (Unity engine); written for this project, no Unity code.
using System.Collections;

namespace UnityEngine
{
    // The coroutine runner waits while keepWaiting is true (checked once per frame, after Update).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
}
