// Stand-in for UnityEngine.SpriteRenderer (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero); }
    }
}
