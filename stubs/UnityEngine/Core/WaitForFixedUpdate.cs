// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
