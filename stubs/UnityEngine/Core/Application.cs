// Stand-in for UnityEngine.Application (Unity engine); written for this project, no Unity code.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_DataPath = "", s_PersistentDataPath = "", s_StreamingAssetsPath = "", s_TemporaryCachePath = "";

        internal static void SetPaths(string dataPath, string persistentDataPath, string streamingAssetsPath)
        {
            s_DataPath = (dataPath ?? "").Replace('\\', '/').TrimEnd('/');
            s_PersistentDataPath = (persistentDataPath ?? "").Replace('\\', '/').TrimEnd('/');
            s_StreamingAssetsPath = (streamingAssetsPath ?? "").Replace('\\', '/').TrimEnd('/');
            // Unity's persistent data folder always exists
            if (s_PersistentDataPath.Length > 0) System.IO.Directory.CreateDirectory(s_PersistentDataPath);
            s_TemporaryCachePath = s_PersistentDataPath.Length > 0 ? s_PersistentDataPath + "/Temp" : System.IO.Path.GetTempPath().TrimEnd('/');
        }

        public static string dataPath { get { return s_DataPath; } }
        public static string persistentDataPath { get { return s_PersistentDataPath; } }
        public static string streamingAssetsPath { get { return s_StreamingAssetsPath; } }
        public static string temporaryCachePath { get { return s_TemporaryCachePath; } }
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "2017.4.0f1"; } }
        public static string productName { get { return "WeddingHall"; } }
        public static string companyName { get { return ""; } }
        public static string identifier { get { return ""; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Fixed values here; Unity reports the device's language and current network state.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, string kind)
        {
            LogCallback cb = logMessageReceived;
            if (cb == null) return;
            LogType type = kind == null ? LogType.Log : kind == "Warning" ? LogType.Warning : kind == "Exception" ? LogType.Exception : kind == "Assert" ? LogType.Assert : LogType.Error;
            // The stack trace is always empty here; Unity passes the logging call's stack trace.
            try { cb(text, "", type); } catch (Exception) { }
        }

        public static void Quit() { EngineHost.RequestQuit(); }
        /// <summary>
        /// Only logs the address; Unity opens it in the default browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19,
        Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35,
        Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
    }
}
