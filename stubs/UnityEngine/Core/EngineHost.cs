// Part of the stand-in for Unity's engine: the host-facing API for the player and the tests; written for this project, no Unity code.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        static bool s_QuitRequested;
        static EngineHost() { Platform = RuntimePlatform.WindowsPlayer; Networking.HostMap.Install(); }

        // Raised at the start of every frame, after Time advanced (for other parts of the stand-in, e.g. networking).
        public static event Action FrameStarted;
        // Raised at the end of Init, for other parts of the stand-in that keep what the host set (e.g. SteamVR's controllers).
        public static event Action Initialized;

        public static void Init(string dataPath, string persistentDataPath, string streamingAssetsPath, int screenWidth, int screenHeight)
        {
            AssetBundle.UnloadAllAssetBundles(false);
            EngineLoop.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            Application.SetPaths(dataPath, persistentDataPath, streamingAssetsPath);
            Screen.SetSize(screenWidth, screenHeight);
            PlayerPrefs.Reload();
            s_QuitRequested = false;
            if (Initialized != null) Initialized();
        }

        // Networking's host map, like a hosts file: requests to `host` go to `hostAndPort` on this machine (https as plain
        // http, the Host header kept); null removes it. Hosts neither mapped nor loopback are not reached (see Networking/HostMap.cs).
        public static void MapHost(string host, string hostAndPort) { Networking.HostMap.Map(host, hostAndPort); }

        public static void RegisterScene(string name, Action setup) { SceneManagement.SceneManager.Register(name, setup); }
        public static void RegisterResource(string path, Object asset) { Resources.Register(path, asset); }

        // Makes a GameObject (and its children) an asset, like a prefab: out of the scene, no messages, not found by
        // Find; Instantiate of it gives scene objects. RegisterResource does this for the GameObjects it is given.
        public static void MakePrefab(GameObject go)
        {
            if (!Object.IsAlive(go)) return;
            if (go.activeInHierarchy)
            {
                bool self = go.m_ActiveSelf;
                go.m_ActiveSelf = false;
                EngineLoop.Deactivate(go);
                go.m_ActiveSelf = self;
            }
            if (go.m_Transform.m_Parent != null) go.m_Transform.SetParent(null, true);
            EngineLoop.SetAsset(go, true);
        }
        public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

        // Names a project layer (Unity keeps them in the project settings) for LayerMask.NameToLayer/LayerToName/GetMask.
        public static void SetLayerName(int layer, string name) { LayerMask.SetLayerName(layer, name); }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) EngineLoop.RunFrame();
        }
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            if (condition()) return true;
            for (int i = 0; i < maxFrames; i++)
            {
                EngineLoop.RunFrame();
                if (condition()) return true;
            }
            return false;
        }

        // Application.platform (default WindowsPlayer: the product is a desktop application). Init keeps it.
        public static RuntimePlatform Platform { get; set; }

        public static bool QuitRequested { get { return s_QuitRequested; } }
        internal static void RequestQuit() { s_QuitRequested = true; }
        internal static void RaiseFrameStarted()
        {
            Action a = FrameStarted;
            if (a == null) return;
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
