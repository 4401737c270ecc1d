// Stand-in for UnityEngine.LightmapSettings (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1 }

    public static class LightmapSettings
    {
        static LightmapData[] s_Lightmaps = new LightmapData[0];
        public static LightmapData[] lightmaps { get { return (LightmapData[])s_Lightmaps.Clone(); } set { s_Lightmaps = value != null ? (LightmapData[])value.Clone() : new LightmapData[0]; } }
        public static LightmapsMode lightmapsMode { get; set; }
        public static LightProbes lightProbes { get; set; }
    }
}
