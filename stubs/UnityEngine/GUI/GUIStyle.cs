// Stand-in for UnityEngine.GUIStyle (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only these fields and normal; hover and active stay blank, while Unity copies
        /// every setting.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; fontSize = other.fontSize; wordWrap = other.wordWrap; richText = other.richText;
            normal.background = other.normal.background; normal.textColor = other.normal.textColor;
        }
        public string name { get; set; } = "";
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
        public GUIStyleState hover { get; } = new GUIStyleState();
        public GUIStyleState active { get; } = new GUIStyleState();
        public static GUIStyle none { get { return new GUIStyle(); } }
    }
}
