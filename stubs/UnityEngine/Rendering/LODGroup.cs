// Stand-in for UnityEngine.LODGroup and UnityEngine.LOD (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public float fadeTransitionWidth;
        public Renderer[] renderers;
        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
        {
            this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
            this.renderers = renderers;
            fadeTransitionWidth = 0f;
        }
    }

    public class LODGroup : Component
    {
        LOD[] m_LODs = new LOD[0];
        public bool enabled { get; set; } = true;
        public float size { get; set; } = 1f;
        public Vector3 localReferencePoint { get; set; }
        public int lodCount { get { return m_LODs.Length; } }
        public LOD[] GetLODs() { return (LOD[])m_LODs.Clone(); }
        public void SetLODs(LOD[] lods) { m_LODs = lods != null ? (LOD[])lods.Clone() : new LOD[0]; }
        /// <summary>
        /// RecalculateBounds and ForceLOD do nothing here; Unity refits the group's size and
        /// reference point, or forces one LOD level.
        /// </summary>
        public void RecalculateBounds() { }
        public void ForceLOD(int index) { }
    }
}
