// Stand-in for UnityEngine.Video.VideoClip (Unity engine); written for this project, no Unity code.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length { get; set; }
        public ulong frameCount { get; set; }
        public double frameRate { get; set; } = 30.0;
        public uint width { get; set; }
        public uint height { get; set; }
        public string originalPath { get; set; }
    }
}
