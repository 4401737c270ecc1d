// Stand-in for UnityEngine.Rendering.SphericalHarmonicsL2 (Unity engine); written for this project, no Unity code.
namespace UnityEngine.Rendering
{
    public struct SphericalHarmonicsL2
    {
        /// <summary>
        /// Copies of this struct share one coefficient array once any value is set, so setting a
        /// coefficient on a copy also changes the original; in Unity, copies are independent.
        /// </summary>
        float[] m_C;
        public float this[int rgb, int coefficient]
        {
            get { return m_C == null ? 0f : m_C[rgb * 9 + coefficient]; }
            set { if (m_C == null) m_C = new float[27]; m_C[rgb * 9 + coefficient] = value; }
        }
        public void Clear() { m_C = null; }
        public void AddAmbientLight(Color color) { this[0, 0] += color.r; this[1, 0] += color.g; this[2, 0] += color.b; }
    }
}
