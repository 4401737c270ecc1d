// Stand-in for UnityEngine.LightProbes (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public sealed class LightProbes : Object
    {
        public Vector3[] positions { get; set; } = new Vector3[0];
        public Rendering.SphericalHarmonicsL2[] bakedProbes { get; set; } = new Rendering.SphericalHarmonicsL2[0];
        public int count { get { return positions.Length; } }
        public int cellCount { get { return 0; } }
    }
}
