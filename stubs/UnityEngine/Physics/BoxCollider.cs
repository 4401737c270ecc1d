// Stand-in for UnityEngine.BoxCollider (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        Vector3 m_Size = Vector3.one;
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds { get { return WorldBounds(transform, center, m_Size); } }
        internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit) { return RaycastLocalBox(ray, maxDistance, center, m_Size, out hit); }
    }
}
