// Stand-in for UnityEngine.BoxCollider2D (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = Vector2.one;
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        public float edgeRadius { get; set; }
        /// <summary>
        /// edgeRadius is stored but left out of these bounds, though in Unity the edge radius
        /// enlarges the box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Bounds b = Collider.WorldBounds(transform, offset, new Vector3(m_Size.x, m_Size.y, 0f));
                Vector3 c = b.center; c.z = 0f; b.center = c;
                Vector3 e = b.extents; e.z = 0f; b.extents = e;
                return b;
            }
        }
    }
}
