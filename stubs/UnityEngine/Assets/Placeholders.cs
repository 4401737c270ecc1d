// Part of the stand-in for Unity's engine: blank placeholders for art that is not in the repository; written for this project, no Unity code.
using System;

namespace UnityEngine
{
    internal static class Placeholders
    {
        internal static string AssetName(string path)
        {
            string n = (path ?? "").Replace('\\', '/');
            int slash = n.LastIndexOf('/');
            if (slash >= 0) n = n.Substring(slash + 1);
            int dot = n.LastIndexOf('.');
            if (dot > 0) n = n.Substring(0, dot);
            return n;
        }

        // A blank asset of the requested type named after it; null for data types (text) and types it cannot make.
        internal static Object Create(Type type, string name)
        {
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) return EngineHost.CreatePrefab(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.IsInterface) return null;
                GameObject go = EngineHost.CreatePrefab(name);
                return go.GetComponent(type) ?? EngineLoop.AddComponent(go, type, false);
            }
            Object o = null;
            if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
            else if (type == typeof(Sprite)) { var t = new Texture2D(4, 4); t.name = name; o = Sprite.Create(t, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f)); }
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(Mesh)) o = new Mesh();
            else if (type == typeof(AudioClip)) o = AudioClip.Create(name, 0, 1, 44100, false);
            else if (type == typeof(Video.VideoClip)) o = new Video.VideoClip();
            else if (type == typeof(Shader)) return Shader.Find(name);
            if (o != null) o.name = name;
            return o;
        }
    }
}
