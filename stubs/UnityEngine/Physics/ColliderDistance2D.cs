// Stand-in for UnityEngine.ColliderDistance2D (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public struct ColliderDistance2D
    {
        public Vector2 pointA { get; set; }
        public Vector2 pointB { get; set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; set; }
        public bool isOverlapped { get { return distance < 0f; } }
        public bool isValid { get; set; }
    }
}
