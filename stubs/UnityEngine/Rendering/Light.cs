// Stand-in for UnityEngine.Light (Unity engine); written for this project, no Unity code. Keeps its state, lights nothing.
namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }
    public enum LightmapBakeType { Realtime = 4, Baked = 2, Mixed = 1 }

    public sealed class Light : Behaviour
    {
        Color m_Color = new Color(1f, 0.9568627f, 0.8392157f, 1f);
        float m_Intensity = 1f, m_Range = 10f, m_SpotAngle = 30f, m_Bounce = 1f, m_ShadowStrength = 1f, m_CookieSize = 10f;
        LightType m_Type = LightType.Point;
        int m_CullingMask = -1;

        public LightType type { get { return m_Type; } set { m_Type = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public float colorTemperature { get; set; } = 6570f;
        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public float bounceIntensity { get { return m_Bounce; } set { m_Bounce = value; } }
        public float range { get { return m_Range; } set { m_Range = value; } }
        public float spotAngle { get { return m_SpotAngle; } set { m_SpotAngle = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public LightShadows shadows { get; set; }
        public float shadowStrength { get { return m_ShadowStrength; } set { m_ShadowStrength = value; } }
        public float shadowBias { get; set; } = 0.05f;
        public float shadowNormalBias { get; set; } = 0.4f;
        public LightRenderMode renderMode { get; set; }
        public LightmapBakeType lightmapBakeType { get; set; } = LightmapBakeType.Realtime;
        public Texture cookie { get; set; }
        public float cookieSize { get { return m_CookieSize; } set { m_CookieSize = value; } }
        public Flare flare { get; set; }
        public Vector2 areaSize { get; set; } = Vector2.one;
    }
}
