// Stand-in for UnityEngine.CapsuleCollider (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    // Ray tests use the capsule's bounding box.
    public class CapsuleCollider : Collider
    {
        float m_Radius = 0.5f, m_Height = 2f;
        int m_Direction = 1;
        public Vector3 center { get; set; }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }
        /// <summary>
        /// Box that stands in for the capsule: 2×radius on each axis, and the larger of height and
        /// 2×radius along direction. Radius 0.5, height 2, direction 1 gives (1, 2, 1).
        /// </summary>
        Vector3 LocalSize()
        {
            Vector3 s = new Vector3(m_Radius * 2f, m_Radius * 2f, m_Radius * 2f);
            s[m_Direction] = Mathf.Max(m_Height, m_Radius * 2f);
            return s;
        }
        public override Bounds bounds { get { return WorldBounds(transform, center, LocalSize()); } }
        internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit) { return RaycastLocalBox(ray, maxDistance, center, LocalSize(), out hit); }
    }
}
