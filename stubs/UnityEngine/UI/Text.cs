// Stand-in for UnityEngine.UI.Text (Unity UI); written for this project, no Unity code.
namespace UnityEngine.UI
{
    // Keeps the text and its settings; a new Text has the built-in font (as Unity's menu gives it). The preferred
    // width comes from the font's advances (widest line). Draws no glyphs.
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font = Font.Builtin;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value)) { if (string.IsNullOrEmpty(m_Text)) return; m_Text = ""; SetVerticesDirty(); }
                else if (m_Text != value) { m_Text = value; SetVerticesDirty(); }
            }
        }
        public Font font { get { return m_Font; } set { if (m_Font == value) return; m_Font = value; SetVerticesDirty(); } }
        public int fontSize { get { return m_FontSize; } set { if (m_FontSize == value) return; m_FontSize = value; SetVerticesDirty(); } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { if (m_FontStyle == value) return; m_FontStyle = value; SetVerticesDirty(); } }
        public TextAnchor alignment { get { return m_Alignment; } set { if (m_Alignment == value) return; m_Alignment = value; SetVerticesDirty(); } }

        public virtual float preferredWidth
        {
            get
            {
                float best = 0f, line = 0f;
                foreach (char c in m_Text ?? "")
                {
                    if (c == '\n') { line = 0f; continue; }
                    line += Font.Advance(c, m_FontSize);
                    if (line > best) best = line;
                }
                return best;
            }
        }

        protected override void OnPopulateMesh(VertexHelper toFill) { toFill.Clear(); }
    }
}
