// Stand-in for UnityEngine.YieldInstruction (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class YieldInstruction { }
}
