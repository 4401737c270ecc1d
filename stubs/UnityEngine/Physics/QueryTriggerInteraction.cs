// Stand-in for UnityEngine.QueryTriggerInteraction (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
}
