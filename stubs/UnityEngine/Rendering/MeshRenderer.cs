// Stand-in for UnityEngine.MeshRenderer (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams { get; set; }
    }
}
