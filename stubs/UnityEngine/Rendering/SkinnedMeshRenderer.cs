// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public Bounds localBounds { get { return LocalBounds(); } set { m_LocalBounds = value; m_HasLocalBounds = true; } }
        Bounds m_LocalBounds;
        bool m_HasLocalBounds;
        internal override Bounds LocalBounds()
        {
            if (m_HasLocalBounds) return m_LocalBounds;
            return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
        }
        /// <summary>
        /// Weights are not kept here: the getter always gives 0 and the setter drops its value,
        /// while Unity stores a weight per index.
        /// </summary>
        public float GetBlendShapeWeight(int index) { return 0f; }
        public void SetBlendShapeWeight(int index, float value) { }
        public void BakeMesh(Mesh mesh) { if (sharedMesh != null) { mesh.vertices = sharedMesh.vertices; mesh.triangles = sharedMesh.triangles; } }
    }
}
