// Stand-in for UnityEngine.GUI (Unity engine); written for this project, no Unity code. Immediate-mode GUI that draws nothing.
namespace UnityEngine
{
    public class GUI
    {
        static Color s_Color = Color.white, s_Background = Color.white, s_Content = Color.white;
        public static Color color { get { return s_Color; } set { s_Color = value; } }
        public static Color backgroundColor { get { return s_Background; } set { s_Background = value; } }
        public static Color contentColor { get { return s_Content; } set { s_Content = value; } }
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, Texture image) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static string TextField(Rect position, string text) { return text; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
    }
}
