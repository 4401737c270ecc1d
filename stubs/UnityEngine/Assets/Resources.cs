// Stand-in for UnityEngine.Resources (Unity engine); written for this project, no Unity code.
// Looks in the objects the host registered, then in the files under every "Resources" folder below Application.dataPath
// (text files as TextAsset, images as Texture2D/Sprite), then gives a blank placeholder for missing art (not for text).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static List<string> s_Roots;
        static readonly string[] s_TextExt = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg", ".bmp", ".gif" };

        internal static void Reset() { s_Registered.Clear(); s_Cache.Clear(); s_Roots = null; }
        internal static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null) EngineHost.MakePrefab(go);
            s_Registered[Normalize(path)] = asset;
        }
        // The asset registered under this path, or null (an asset bundle's placeholder resolves its names by it).
        internal static Object Registered(string path)
        {
            Object o;
            return s_Registered.TryGetValue(Normalize(path), out o) && Object.IsAlive(o) ? o : null;
        }
        static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        static List<string> Roots()
        {
            if (s_Roots != null) return s_Roots;
            s_Roots = new List<string>();
            string data = Application.dataPath;
            if (data.Length == 0 || !Directory.Exists(data)) return s_Roots;
            string main = Path.Combine(data, "Resources");
            if (Directory.Exists(main)) s_Roots.Add(main);
            try
            {
                foreach (string d in Directory.GetDirectories(data, "Resources", SearchOption.AllDirectories))
                    if (!s_Roots.Contains(d)) s_Roots.Add(d);
            }
            catch (Exception) { }
            return s_Roots;
        }
        static bool Has(string[] list, string ext) { return Array.IndexOf(list, ext.ToLowerInvariant()) >= 0; }
        static bool Wants(Type type, bool text)
        {
            if (type == typeof(Object)) return true;
            return text ? type.IsAssignableFrom(typeof(TextAsset)) : (type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite));
        }
        static string FindFile(string path, Type type)
        {
            foreach (string root in Roots())
            {
                string full = Path.Combine(root, path);
                string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
                if (!Directory.Exists(dir)) continue;
                foreach (string f in Directory.GetFiles(dir, file + ".*"))
                {
                    if (Path.GetFileNameWithoutExtension(f) != file) continue;
                    string ext = Path.GetExtension(f);
                    if ((Has(s_TextExt, ext) && Wants(type, true)) || (Has(s_ImageExt, ext) && Wants(type, false))) return f;
                }
            }
            return null;
        }
        static Object LoadFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            byte[] bytes = File.ReadAllBytes(file);
            if (Has(s_TextExt, Path.GetExtension(file))) return new TextAsset(bytes, name);
            var tex = new Texture2D(2, 2);
            tex.LoadImage(bytes);
            tex.name = name;
            // Any image here becomes a sprite covering the whole texture with a centred pivot;
            // Unity gives a Sprite only for a texture imported as one.
            if (type == typeof(Sprite)) { Sprite s = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
            return tex;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string p = Normalize(path);
            Object o;
            if (s_Registered.TryGetValue(p, out o) && Object.IsAlive(o))
            {
                if (type.IsInstanceOfType(o)) return o;
                GameObject go = o as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            string key = type.FullName + "|" + p;
            if (s_Cache.TryGetValue(key, out o) && Object.IsAlive(o)) return o;
            // Without a file, text gives null but any other type gives a placeholder that is
            // cached like a loaded file; Unity returns null for any path it cannot find.
            string file = FindFile(p, type);
            if (file != null) o = LoadFile(file, type);
            else if (type == typeof(TextAsset)) return null;
            else o = Placeholders.Create(type, Placeholders.AssetName(p));
            if (o != null) s_Cache[key] = o;
            return o;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            var r = new T[all.Length];
            for (int i = 0; i < r.Length; i++) r[i] = (T)all[i];
            return r;
        }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string p = Normalize(path);
            var result = new List<Object>();
            foreach (var kv in s_Registered)
            {
                string k = kv.Key;
                if ((p.Length == 0 || k.Equals(p, StringComparison.OrdinalIgnoreCase) || k.StartsWith(p + "/", StringComparison.OrdinalIgnoreCase)) && Object.IsAlive(kv.Value) && type.IsInstanceOfType(kv.Value))
                    result.Add(kv.Value);
            }
            foreach (string root in Roots())
            {
                string dir = Path.Combine(root, p);
                if (!Directory.Exists(dir)) continue;
                foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    string ext = Path.GetExtension(f);
                    if (!((Has(s_TextExt, ext) && Wants(type, true)) || (Has(s_ImageExt, ext) && Wants(type, false)))) continue;
                    string rel = f.Substring(root.Length + 1).Replace('\\', '/');
                    rel = rel.Substring(0, rel.Length - ext.Length);
                    Object o = Load(rel, type);
                    if (o != null && !result.Contains(o)) result.Add(o);
                }
            }
            return result.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is already done when returned and frees nothing; in Unity it runs over
            // later frames and unloads unreferenced assets.
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }
        /// <summary>
        /// Does nothing here, so the asset stays loaded and cached; Unity frees an unloaded asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
