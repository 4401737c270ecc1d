// Stand-in for UnityEngine.Material (Unity engine); written for this project, no Unity code. Keeps its properties by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        static readonly HashSet<string> s_StandardProperties = new HashSet<string> {
            "_Color", "_MainTex", "_Cutoff", "_Glossiness", "_GlossMapScale", "_SmoothnessTextureChannel", "_Metallic", "_MetallicGlossMap",
            "_BumpScale", "_BumpMap", "_Parallax", "_ParallaxMap", "_OcclusionStrength", "_OcclusionMap", "_EmissionColor", "_EmissionMap",
            "_DetailMask", "_DetailAlbedoMap", "_DetailNormalMapScale", "_DetailNormalMap", "_Mode", "_SrcBlend", "_DstBlend", "_ZWrite", "_TintColor" };

        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        Dictionary<string, string> m_Tags = new Dictionary<string, string>();
        List<string> m_Keywords = new List<string>();
        int m_RenderQueue = -1;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); shader = source.shader; m_RenderQueue = source.m_RenderQueue; }
        public Material(string contents) { shader = Shader.Find("Standard"); }

        public Shader shader { get; set; }
        public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : shader != null ? shader.renderQueue : 2000; } set { m_RenderQueue = value; } }
        /// <summary>
        /// Fixed at 1 in this stub; Unity gives the pass count of the material's shader.
        /// </summary>
        public int passCount { get { return 1; } }
        public bool enableInstancing { get; set; }
        public MaterialGlobalIlluminationFlags globalIlluminationFlags { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        /// <summary>
        /// True for every name in the fixed list above, whatever the shader, and for any name set
        /// through this class; Unity answers from the properties the material's shader actually
        /// declares.
        /// </summary>
        public bool HasProperty(string name)
        {
            return s_StandardProperties.Contains(name) || m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name);
        }
        public bool HasProperty(int nameID) { return HasProperty(Shader.NameOfID(nameID)); }

        public void SetColor(string name, Color value) { m_Colors[name] = value; m_Vectors.Remove(name); }
        public void SetColor(int nameID, Color value) { SetColor(Shader.NameOfID(nameID), value); }
        public Color GetColor(string name)
        {
            Color c; Vector4 v;
            if (m_Colors.TryGetValue(name, out c)) return c;
            if (m_Vectors.TryGetValue(name, out v)) return v;
            return name == "_Color" || name == "_TintColor" ? Color.white : new Color(0f, 0f, 0f, 0f);
        }
        public Color GetColor(int nameID) { return GetColor(Shader.NameOfID(nameID)); }
        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; m_Colors.Remove(name); }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.NameOfID(nameID), value); }
        public Vector4 GetVector(string name)
        {
            Vector4 v; Color c;
            if (m_Vectors.TryGetValue(name, out v)) return v;
            if (m_Colors.TryGetValue(name, out c)) return c;
            return Vector4.zero;
        }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.NameOfID(nameID)); }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.NameOfID(nameID), value); }
        public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }
        public float GetFloat(int nameID) { return GetFloat(Shader.NameOfID(nameID)); }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.NameOfID(nameID), value); }
        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.NameOfID(nameID)); }
        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
        public void SetTextureOffset(int nameID, Vector2 value) { SetTextureOffset(Shader.NameOfID(nameID), value); }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return m_Offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
        public Vector2 GetTextureOffset(int nameID) { return GetTextureOffset(Shader.NameOfID(nameID)); }
        public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }
        public void SetTextureScale(int nameID, Vector2 value) { SetTextureScale(Shader.NameOfID(nameID), value); }
        public Vector2 GetTextureScale(string name) { Vector2 v; return m_Scales.TryGetValue(name, out v) ? v : Vector2.one; }
        public Vector2 GetTextureScale(int nameID) { return GetTextureScale(Shader.NameOfID(nameID)); }
        /// <summary>
        /// Lists only textures set through SetTexture; Unity lists every texture property the
        /// shader exposes, set or not.
        /// </summary>
        public string[] GetTexturePropertyNames() { return new List<string>(m_Textures.Keys).ToArray(); }

        public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
        public string[] shaderKeywords { get { return m_Keywords.ToArray(); } set { m_Keywords = new List<string>(value ?? new string[0]); } }
        public void SetOverrideTag(string tag, string val) { m_Tags[tag] = val; }
        /// <summary>
        /// searchFallbacks is ignored and only tags set by SetOverrideTag are found; Unity also
        /// reads the tags written in the shader itself.
        /// </summary>
        public string GetTag(string tag, bool searchFallbacks) { return GetTag(tag, searchFallbacks, ""); }
        public string GetTag(string tag, bool searchFallbacks, string defaultValue) { string v; return m_Tags.TryGetValue(tag, out v) ? v : defaultValue; }
        /// <summary>
        /// Always true and does nothing here; Unity activates the given shader pass for rendering.
        /// </summary>
        public bool SetPass(int pass) { return true; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) return;
            m_Colors = new Dictionary<string, Color>(mat.m_Colors);
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(mat.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(mat.m_Scales);
            m_Tags = new Dictionary<string, string>(mat.m_Tags);
            m_Keywords = new List<string>(mat.m_Keywords);
        }
        public void Lerp(Material start, Material end, float t)
        {
            foreach (var kv in start.m_Colors) SetColor(kv.Key, Color.Lerp(kv.Value, end.GetColor(kv.Key), t));
            foreach (var kv in start.m_Floats) SetFloat(kv.Key, Mathf.Lerp(kv.Value, end.GetFloat(kv.Key), t));
        }
    }

    [System.Flags]
    public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, EmissiveIsBlack = 4, AnyEmissive = 3 }
}
