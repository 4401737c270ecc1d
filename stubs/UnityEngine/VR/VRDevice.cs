// Stand-in for UnityEngine.VR.VRDevice (Unity engine); written for this project, no Unity code. No headset is present.
namespace UnityEngine.VR
{
    public static class VRDevice
    {
        public static bool isPresent { get { return false; } }
        public static string model { get { return ""; } }
        public static float refreshRate { get { return 0f; } }
    }
}
