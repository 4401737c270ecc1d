// Stand-in for UnityEngine.WaitForSeconds (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
