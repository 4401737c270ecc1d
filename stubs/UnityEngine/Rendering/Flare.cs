// Stand-in for UnityEngine.Flare (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public sealed class Flare : Object { }
}
