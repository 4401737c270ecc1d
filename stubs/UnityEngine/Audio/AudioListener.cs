// Stand-in for UnityEngine.AudioListener (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        static float s_Volume = 1f;
        public static float volume { get { return s_Volume; } set { s_Volume = value; } }
        public static bool pause { get; set; }
    }
}
