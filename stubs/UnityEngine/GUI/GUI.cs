// Stand-in for UnityEngine.GUI (Unity engine); written for this project, no Unity code. Immediate-mode GUI that draws nothing;
// in the OnGUI pass a button takes the left click whose press and release fall inside its rect (GUI's y runs from the top).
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

        public static bool Button(Rect position, string text) { return Clicked(position); }
        public static bool Button(Rect position, Texture image) { return Clicked(position); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(position); }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static string TextField(Rect position, string text) { return text; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }

        // The frame loop's OnGUI pass: the mouse's up event of this frame (its press kept from the frame it went down),
        // used by the first enabled button that holds both, as Unity's MouseUp event is.
        static bool s_InPass, s_Up;
        static Vector2 s_DownAt;
        internal static void BeginPass()
        {
            s_InPass = true;
            if (Input.GetMouseButtonDown(0)) s_DownAt = MouseAt();
            s_Up = Input.GetMouseButtonUp(0);
        }
        internal static void EndPass() { s_InPass = false; s_Up = false; }
        static Vector2 MouseAt() { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }
        static bool Clicked(Rect position)
        {
            if (!s_InPass || !s_Up || !enabled || !position.Contains(MouseAt()) || !position.Contains(s_DownAt)) return false;
            s_Up = false;
            return true;
        }
    }
}
