// Stand-in for UnityEngine.RenderSettings (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        static Color s_Sky = new Color(0.212f, 0.227f, 0.259f, 1f), s_Equator = new Color(0.114f, 0.125f, 0.133f, 1f), s_Ground = new Color(0.047f, 0.043f, 0.035f, 1f);
        static Color s_FogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        static FogMode s_FogMode = FogMode.ExponentialSquared;
        static float s_FogDensity = 0.01f, s_FogStart, s_FogEnd = 300f, s_AmbientIntensity = 1f, s_ReflectionIntensity = 1f;

        public static bool fog { get; set; }
        public static Color fogColor { get { return s_FogColor; } set { s_FogColor = value; } }
        public static FogMode fogMode { get { return s_FogMode; } set { s_FogMode = value; } }
        public static float fogDensity { get { return s_FogDensity; } set { s_FogDensity = value; } }
        public static float fogStartDistance { get { return s_FogStart; } set { s_FogStart = value; } }
        public static float fogEndDistance { get { return s_FogEnd; } set { s_FogEnd = value; } }
        public static Rendering.AmbientMode ambientMode { get; set; }
        public static Color ambientLight { get { return s_Sky; } set { s_Sky = value; } }
        public static Color ambientSkyColor { get { return s_Sky; } set { s_Sky = value; } }
        public static Color ambientEquatorColor { get { return s_Equator; } set { s_Equator = value; } }
        public static Color ambientGroundColor { get { return s_Ground; } set { s_Ground = value; } }
        public static float ambientIntensity { get { return s_AmbientIntensity; } set { s_AmbientIntensity = value; } }
        public static Rendering.SphericalHarmonicsL2 ambientProbe { get; set; }
        public static float reflectionIntensity { get { return s_ReflectionIntensity; } set { s_ReflectionIntensity = value; } }
        public static Rendering.DefaultReflectionMode defaultReflectionMode { get; set; }
        public static Cubemap customReflection { get; set; }
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
        public static float haloStrength { get; set; }
        public static float flareStrength { get; set; }
    }
}
