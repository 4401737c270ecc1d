// Stand-in for UnityEngine.PhysicMaterial (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
        public float dynamicFriction { get; set; }
        public float staticFriction { get; set; }
    }
}
