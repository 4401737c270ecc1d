// Stand-in for UnityEngine.Texture2D (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
    }
}
