// Stand-in for UnityEngine.AssetBundle (Unity engine); written for this project, no Unity code.
// Reads its file from disk (a missing file gives null); its assets are blank placeholders named after the requested asset.
// A bundle opened from a file holds one prefab named after the file ("assets/<file name>.prefab", listed by GetAllAssetNames).
// A placeholder bundle file is text: "placeholder asset bundle: <what it stands for>", then "key: value" lines
// (see Described; "scene: <path>" names a scene it holds; "renderer:"/"material:"/"component:" lines describe the prefab, see DescribePrefab).
// The prefab's root carries the collider that a thing's prefab has there: a MeshCollider, whose mesh is the box around the renderers.
// An asset name that the host registered (EngineHost.RegisterResource) gives that asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        string m_Path;
        long m_Length;

        AssetBundle() { }

        /// <summary>
        /// isStreamedSceneAssetBundle is always false in this stub, even for a bundle whose file
        /// lists scenes, whereas Unity gives true for a bundle built from scenes.
        /// </summary>
        public bool isStreamedSceneAssetBundle { get { return false; } }

        static AssetBundle Open(string path, long length)
        {
            if (path != null)
            {
                foreach (AssetBundle b in s_Loaded)
                    if (IsAlive(b) && b.m_Path == path)
                    {
                        Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                        return null;
                    }
            }
            var bundle = new AssetBundle { m_Path = path, m_Length = length, name = path != null ? Path.GetFileName(path) : "" };
            s_Loaded.Add(bundle);
            if (path != null) bundle.DescribePrefab((GameObject)bundle.LoadAsset("assets/" + Placeholders.AssetName(path).ToLowerInvariant() + ".prefab", typeof(GameObject)), path);
            return bundle;
        }

        // The placeholder's lines "renderer: <child>" (a child with a MeshRenderer) and, under it, one line a material
        // "material: <shader> [<property>=<number>|<r,g,b,a>]...", e.g. "material: Halo/Opaque _EMISSION=1 _ColorR=1,0,0,1".
        void DescribePrefab(GameObject prefab, string path)
        {
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0 || !lines[0].StartsWith("placeholder asset bundle:")) return;
            MeshRenderer renderer = null;
            var materials = new List<Material>();
            foreach (string line in lines)
            {
                int colon = line.IndexOf(": ");
                string key = colon > 0 ? line.Substring(0, colon) : "", value = colon > 0 ? line.Substring(colon + 2).Trim() : "";
                if (key == "renderer")
                {
                    var child = new GameObject(value);
                    child.transform.SetParent(prefab.transform, false);
                    // a thing's model stands on its pivot (a placeholder mesh is a 1 m cube about its centre)
                    child.transform.localPosition = new Vector3(0f, 0.5f, 0f);
                    renderer = child.AddComponent<MeshRenderer>();
                    materials = new List<Material>();
                }
                // "component: <Type> [<child path>]": the component on the prefab or on its child at the path (made as needed);
                // a MeshRenderer takes the "material:" lines under it
                if (key == "component")
                {
                    string[] typeAndPath = value.Split(' ');
                    Transform at = prefab.transform;
                    if (typeAndPath.Length > 1)
                        foreach (string part in typeAndPath[1].Split('/'))
                        {
                            Transform child = at.Find(part);
                            if (child == null) { child = new GameObject(part).transform; child.SetParent(at, false); }
                            at = child;
                        }
                    renderer = at.gameObject.AddComponent(ComponentType(typeAndPath[0])) as MeshRenderer;
                    materials = new List<Material>();
                }
                if (key != "material" || renderer == null) continue;
                string[] words = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var mat = new Material(Shader.Find(words[0])) { name = renderer.name + "_" + materials.Count };
                for (int i = 1; i < words.Length; i++)
                {
                    string[] kv = words[i].Split('='), n = kv[1].Split(',');
                    if (n.Length == 4) mat.SetColor(kv[0], new Color(Num(n[0]), Num(n[1]), Num(n[2]), Num(n[3])));
                    else mat.SetFloat(kv[0], Num(n[0]));
                }
                materials.Add(mat);
                renderer.sharedMaterials = materials.ToArray();
            }
            Renderer[] all = prefab.GetComponentsInChildren<Renderer>(true);
            if (all.Length == 0) return;
            Bounds around = all[0].bounds;
            foreach (Renderer r in all) around.Encapsulate(r.bounds);
            around.center = prefab.transform.InverseTransformPoint(around.center);
            prefab.AddComponent<MeshCollider>().sharedMesh = new Mesh { name = prefab.name + "_collider", bounds = around };
        }
        static Type ComponentType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
                if (type != null) return type;
            }
            throw new ArgumentException("no component type " + name);
        }
        static float Num(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
        public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0u, 0ul); }
        public static AssetBundle LoadFromFile(string path, uint crc) { return LoadFromFile(path, crc, 0ul); }
        /// <summary>
        /// crc and offset are ignored in this stub, whereas Unity checks a nonzero crc against the
        /// bundle and reads the bundle starting at offset.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            string full = path == null ? null : Path.GetFullPath(path);
            if (full == null || !File.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return Open(full, new FileInfo(full).Length);
        }
        /// <summary>
        /// The request is already done when returned in this stub, whereas Unity loads the bundle
        /// in the background and finishes the request later.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest(LoadFromFile(path)); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) { return LoadFromFileAsync(path); }
        /// <summary>
        /// The bytes are never read in this stub, so any non-null array gives a bundle with no
        /// prefab, whereas Unity parses the data and gives null for data that is not a bundle.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : Open(null, binary.LongLength); }
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc) { return LoadFromMemory(binary); }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(LoadFromMemory(binary)); }
        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in s_Loaded.ToArray()) if (IsAlive(b)) b.Unload(unloadAllObjects);
        }
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            s_Loaded.RemoveAll(b => !IsAlive(b));
            return s_Loaded.ToArray();
        }

        /// <summary>
        /// Gives true for every name in this stub, whereas Unity gives true only for an asset the
        /// bundle holds.
        /// </summary>
        public bool Contains(string name) { return true; }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        /// <summary>
        /// A name the bundle does not hold gets a newly made blank placeholder of the asked type in
        /// this stub, whereas Unity gives null.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed) return null;
            type = type ?? typeof(Object);
            string key = type.FullName + "|" + name;
            Object o;
            if (m_Assets.TryGetValue(key, out o) && IsAlive(o)) return o;
            o = Resources.Registered(name);
            if (o != null && type.IsInstanceOfType(o)) return o;
            foreach (KeyValuePair<string, Object> kv in m_Assets)
                if (string.Equals(kv.Key.Substring(kv.Key.IndexOf('|') + 1), name, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(kv.Value) && IsAlive(kv.Value)) return kv.Value;
            o = type == typeof(TextAsset) ? new TextAsset("") { name = Placeholders.AssetName(name) } : Placeholders.Create(type, Placeholders.AssetName(name));
            if (o != null) m_Assets[key] = o;
            return o;
        }
        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(LoadAsset(name), null); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(LoadAsset(name, typeof(T)), null); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type), null); }
        /// <summary>
        /// Gives only the assets already made here, by LoadAsset or by the prefab built on opening,
        /// whereas Unity gives every asset in the bundle.
        /// </summary>
        public Object[] LoadAllAssets() { return new List<Object>(m_Assets.Values).ToArray(); }
        public T[] LoadAllAssets<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in m_Assets.Values) if (o is T) list.Add((T)o);
            return list.ToArray();
        }
        public Object[] LoadAllAssets(Type type)
        {
            var list = new List<Object>();
            foreach (Object o in m_Assets.Values) if (type.IsInstanceOfType(o)) list.Add(o);
            return list.ToArray();
        }
        public AssetBundleRequest LoadAllAssetsAsync() { Object[] all = LoadAllAssets(); return new AssetBundleRequest(all.Length > 0 ? all[0] : null, all); }
        /// <summary>
        /// Names only the assets already made here, whereas Unity names every asset the bundle
        /// holds.
        /// </summary>
        public string[] GetAllAssetNames()
        {
            var names = new List<string>();
            foreach (string k in m_Assets.Keys) { string n = k.Substring(k.IndexOf('|') + 1).ToLowerInvariant(); if (!names.Contains(n)) names.Add(n); }
            return names.ToArray();
        }
        public string[] GetAllScenePaths() { return Described("scene"); }

        // The values of the placeholder file's "key: value" lines for a key, in their order.
        string[] Described(string key)
        {
            var values = new List<string>();
            if (m_Path == null || !File.Exists(m_Path)) return values.ToArray();
            string[] lines = File.ReadAllLines(m_Path);
            if (lines.Length == 0 || !lines[0].StartsWith("placeholder asset bundle")) return values.ToArray();
            foreach (string line in lines)
                if (line.StartsWith(key + ":")) values.Add(line.Substring(key.Length + 1).Trim());
            return values.ToArray();
        }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in m_Assets.Values) if (IsAlive(o)) EngineLoop.DestroyNow(o);
            m_Assets.Clear();
            m_Destroyed = true;
            s_Loaded.Remove(this);
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle m_Bundle;
        internal AssetBundleCreateRequest(AssetBundle bundle) { m_Bundle = bundle; SetDone(); }
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object m_Asset;
        readonly Object[] m_All;
        internal AssetBundleRequest(Object asset, Object[] all) { m_Asset = asset; m_All = all ?? (asset != null ? new[] { asset } : new Object[0]); SetDone(); }
        public Object asset { get { return m_Asset; } }
        public Object[] allAssets { get { return m_All; } }
    }
}
