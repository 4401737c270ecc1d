// Stand-in for UnityEngine.Resources (Unity engine); written for this project, no Unity code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static void Reset() { s_Registered.Clear(); }
        internal static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null) EngineHost.MakePrefab(go);
            s_Registered[Normalize(path)] = asset;
        }
        static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            if (s_Registered.TryGetValue(Normalize(path), out o) && Object.IsAlive(o) && systemTypeInstance.IsInstanceOfType(o)) return o;
            return null;
        }
    }
}
