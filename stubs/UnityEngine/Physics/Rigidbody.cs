// Stand-in for UnityEngine.Rigidbody (Unity engine); written for this project, no Unity code. Plain state, no simulation.
namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        float m_Mass = 1f;
        bool m_UseGravity = true;
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get; set; }
        /// <summary>
        /// detectCollisions starts false in this stub, while Unity's default is true.
        /// </summary>
        public bool detectCollisions { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        /// <summary>
        /// AddForce does nothing here; Unity applies the force in its physics simulation.
        /// </summary>
        public void AddForce(Vector3 force) { }
        public void Sleep() { }
        public void WakeUp() { }
    }
}
