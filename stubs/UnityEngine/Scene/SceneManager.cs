// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine); written for this project, no Unity code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    // Scenes are the set-ups the host registered by name (EngineHost.RegisterScene); build index = order of registration.
    // LoadScene takes effect at the start of the next frame, like Unity.
    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        static readonly List<string> s_Registered = new List<string>();
        static readonly Dictionary<string, Action> s_Setups = new Dictionary<string, Action>();
        static readonly Dictionary<int, string> s_Loaded = new Dictionary<int, string>();
        static int s_NextHandle = 2;
        static string s_PendingName;
        static LoadSceneMode s_PendingMode;
        static SceneLoadOperation s_PendingOp;

        internal static void Reset()
        {
            s_Registered.Clear();
            s_Setups.Clear();
            s_Loaded.Clear();
            s_NextHandle = 2;
            s_PendingName = null;
            s_PendingOp = null;
            EngineLoop.s_ActiveSceneHandle = 1;
            s_Loaded[1] = "";
        }
        internal static void Register(string name, Action setup)
        {
            if (!s_Setups.ContainsKey(name)) s_Registered.Add(name);
            s_Setups[name] = setup;
        }
        internal static string NameOf(int handle)
        {
            if (handle == DontDestroyHandle) return "DontDestroyOnLoad";
            string n;
            return s_Loaded.TryGetValue(handle, out n) ? n : "";
        }
        internal static int BuildIndexOf(string name) { return s_Registered.IndexOf(name); }
        internal static bool IsLoaded(int handle) { return handle == DontDestroyHandle || s_Loaded.ContainsKey(handle); }
        internal static void MoveToDontDestroyOnLoad(GameObject root) { root.m_SceneHandle = DontDestroyHandle; }

        public static int sceneCount { get { return s_Loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return s_Registered.Count; } }
        public static Scene GetActiveScene() { return new Scene(EngineLoop.s_ActiveSceneHandle); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!s_Loaded.ContainsKey(scene.handle)) return false;
            // No activeSceneChanged event is raised here, while Unity raises it when the active
            // scene changes.
            Scene old = GetActiveScene();
            EngineLoop.s_ActiveSceneHandle = scene.handle;
            return true;
        }
        public static Scene GetSceneAt(int index)
        {
            int i = 0;
            foreach (int h in s_Loaded.Keys) if (i++ == index) return new Scene(h);
            throw new ArgumentException("Invalid scene index");
        }
        public static Scene GetSceneByName(string name)
        {
            foreach (var kv in s_Loaded) if (kv.Value == name) return new Scene(kv.Key);
            return new Scene(0);
        }

        static string NameForIndex(int index)
        {
            if (index < 0 || index >= s_Registered.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded."); return null; }
            return s_Registered[index];
        }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { s_PendingName = sceneName; s_PendingMode = mode; s_PendingOp = null; }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { string n = NameForIndex(sceneBuildIndex); if (n != null) LoadScene(n, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return new SceneLoadOperation(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            string n = NameForIndex(sceneBuildIndex);
            return n == null ? null : LoadSceneAsync(n, mode);
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByName(NameForIndex(sceneBuildIndex))); }
        /// <summary>
        /// Unloads at once and returns an operation already done; Unity unloads over later frames
        /// and refuses to unload the only loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene s)
        {
            var op = new AsyncOperation();
            if (s.IsValid()) Unload(s);
            op.SetDone();
            return op;
        }

        internal static void ProcessPendingLoad()
        {
            if (s_PendingName == null) return;
            string n = s_PendingName;
            s_PendingName = null;
            DoLoad(n, s_PendingMode);
        }

        static void Unload(Scene s)
        {
            foreach (GameObject go in s.GetRootGameObjects()) EngineLoop.DestroyNow(go);
            s_Loaded.Remove(s.handle);
        }

        /// <summary>
        /// No sceneLoaded or sceneUnloaded events are raised here; Unity raises them as scenes load
        /// and unload.
        /// </summary>
        internal static void DoLoad(string name, LoadSceneMode mode)
        {
            Action setup;
            // Unity refuses to load a scene that is not in the build settings; here the name is
            // still loaded, as an empty scene, and in Single mode it replaces every loaded scene.
            if (!s_Setups.TryGetValue(name, out setup))
                Debug.LogWarning("Scene '" + name + "' has no set-up registered by the host; loading it empty.");
            Scene old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                foreach (int h in new List<int>(s_Loaded.Keys)) Unload(new Scene(h));
                EngineLoop.DestroyAll(true);
            }
            int handle = s_NextHandle++;
            s_Loaded[handle] = name;
            EngineLoop.s_ActiveSceneHandle = handle;
            Time.s_LevelLoad = Time.time;
            if (setup != null)
            {
                try { setup(); } catch (Exception e) { Debug.LogException(e); }
            }
            if (mode == LoadSceneMode.Additive) EngineLoop.s_ActiveSceneHandle = old.handle != 0 && s_Loaded.ContainsKey(old.handle) ? old.handle : handle;
        }

        sealed class SceneLoadOperation : AsyncOperation
        {
            readonly string m_Name;
            readonly LoadSceneMode m_Mode;
            int m_Frames;
            public SceneLoadOperation(string name, LoadSceneMode mode) { m_Name = name; m_Mode = mode; }
            internal override void EngineTick()
            {
                if (isDone) return;
                m_Frames++;
                SetProgress(0.9f);
                if (m_Frames >= 2 && allowSceneActivation)
                {
                    DoLoad(m_Name, m_Mode);
                    SetDone();
                }
            }
        }
    }
}
