// Stand-in for UnityEngine.WaitForEndOfFrame (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
