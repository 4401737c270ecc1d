// Stand-in for UnityEngine.Font, CharacterInfo, FontStyle and TextAnchor (Unity engine); written for this project, no Unity code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance;
    }

    // A dynamic font with fixed metrics: a wide (CJK) character advances by the size, any other by half the size
    // (rounded). Like a dynamic font, GetCharacterInfo finds a character only after RequestCharactersInTexture asked for it.
    public sealed class Font : Object
    {
        readonly HashSet<long> m_Requested = new HashSet<long>();
        public int fontSize = 16;

        public Font() { }
        public Font(string name) { this.name = name; }

        static long Key(char ch, int size, FontStyle style) { return ((long)size << 24) | ((long)style << 16) | ch; }
        int SizeOf(int size) { return size > 0 ? size : fontSize; }

        public void RequestCharactersInTexture(string characters) { RequestCharactersInTexture(characters, 0, FontStyle.Normal); }
        public void RequestCharactersInTexture(string characters, int size) { RequestCharactersInTexture(characters, size, FontStyle.Normal); }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
            if (characters == null) return;
            foreach (char c in characters) m_Requested.Add(Key(c, SizeOf(size), style));
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            info = new CharacterInfo();
            int s = SizeOf(size);
            if (!m_Requested.Contains(Key(ch, s, style))) return false;
            info.index = ch;
            info.size = size;
            info.style = style;
            info.advance = Advance(ch, s);
            return true;
        }

        internal static int Advance(char ch, int size)
        {
            return ch >= 0x2E80 ? size : Mathf.RoundToInt(size * 0.5f);
        }

        internal static Font s_Builtin;
        // the font a new Text gets (Unity's built-in Arial)
        internal static Font Builtin { get { if (s_Builtin == null) s_Builtin = new Font("Arial"); return s_Builtin; } }
    }
}
