// Stand-in for UnityEngine.Shader (Unity engine); written for this project, no Unity code.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly List<string> s_Names = new List<string>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

        Shader(string name) { this.name = name; }

        // Any shader name is found (the stand-in draws nothing).
        public static Shader Find(string name)
        {
            // Unity returns null for a shader name it doesn't know, so null checks after Find
            // never trigger here.
            if (string.IsNullOrEmpty(name)) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s) || !IsAlive(s)) s_Shaders[name] = s = new Shader(name);
            return s;
        }
        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id)) { id = s_Names.Count + 1; s_Ids[name] = id; s_Names.Add(name); }
            return id;
        }
        internal static string NameOfID(int id) { return id >= 1 && id <= s_Names.Count ? s_Names[id - 1] : "#" + id; }

        public bool isSupported { get { return true; } }
        /// <summary>
        /// Fixed at 2000 here; Unity reports the queue the shader declares.
        /// </summary>
        public int renderQueue { get { return 2000; } }
        public int maximumLOD { get; set; }
        public static int globalMaximumLOD { get; set; }

        public static void SetGlobalColor(string name, Color value) { s_Globals[name] = value; }
        public static void SetGlobalFloat(string name, float value) { s_Globals[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { s_Globals[name] = value; }
        public static void SetGlobalTexture(string name, Texture value) { s_Globals[name] = value; }
        public static void EnableKeyword(string keyword) { s_Globals["keyword:" + keyword] = true; }
        public static void DisableKeyword(string keyword) { s_Globals.Remove("keyword:" + keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_Globals.ContainsKey("keyword:" + keyword); }
    }
}
