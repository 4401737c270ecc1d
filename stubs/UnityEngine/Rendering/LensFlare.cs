// Stand-in for UnityEngine.LensFlare (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public sealed class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
        public float fadeSpeed { get; set; } = 3f;
        public Color color { get; set; } = Color.white;
        public Flare flare { get; set; }
    }
}
