// Stand-in for UnityEngine.Rigidbody2D (Unity engine); written for this project, no Unity code. Plain state, no simulation.
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        float m_GravityScale = 1f;
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
        public bool isKinematic { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 velocity { get; set; }
        public bool simulated { get; set; }
    }
}
