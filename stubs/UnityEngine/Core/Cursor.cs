// Stand-in for UnityEngine.Cursor (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        static bool s_Visible = true;
        public static bool visible { get { return s_Visible; } set { s_Visible = value; } }
        public static CursorLockMode lockState { get; set; }
        public static Texture2D currentTexture { get; private set; }
        /// <summary>
        /// Hotspot and mode are ignored here; Unity uses both.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { currentTexture = texture; }
    }
}
