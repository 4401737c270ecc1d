// Stand-in for UnityEngine.VR.VRSettings (Unity engine); written for this project, no Unity code. No headset is present.
namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static bool enabled { get; set; }
        public static bool isDeviceActive { get { return false; } }
        public static string loadedDeviceName { get { return ""; } }
        public static string[] supportedDevices { get { return new[] { "None" }; } }
        public static float renderScale { get; set; } = 1f;
        public static bool showDeviceView { get; set; } = true;
        public static void LoadDeviceByName(string deviceName) { }
        public static void LoadDeviceByName(string[] prioritizedDeviceNameList) { }
    }
}
