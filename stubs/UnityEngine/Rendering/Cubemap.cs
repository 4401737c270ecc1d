// Stand-in for UnityEngine.Cubemap (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public sealed class Cubemap : Texture { }
}
