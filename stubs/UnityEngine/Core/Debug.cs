// Stand-in for UnityEngine.Debug (Unity engine); written for this project, no Unity code.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static readonly object s_Lock = new object();
        /// <summary>
        /// Always true here, while in Unity it is false in release player builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }

        /// <summary>
        /// The context object is never used for output here, unlike Unity, whose console links the
        /// entry to it.
        /// </summary>
        static void Write(string kind, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
            {
                Console.Out.WriteLine(kind == null ? text : kind + ": " + text);
                Console.Out.Flush();
            }
            Application.RaiseLog(text, kind);
        }

        public static void Log(object message) { Write(null, message, null); }
        public static void Log(object message, Object context) { Write(null, message, context); }
        public static void LogFormat(string format, params object[] args) { Write(null, string.Format(format, args), null); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(null, string.Format(format, args), context); }
        public static void LogWarning(object message) { Write("Warning", message, null); }
        public static void LogWarning(object message, Object context) { Write("Warning", message, context); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args), null); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write("Warning", string.Format(format, args), context); }
        public static void LogError(object message) { Write("Error", message, null); }
        public static void LogError(object message, Object context) { Write("Error", message, context); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args), null); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write("Error", string.Format(format, args), context); }
        public static void LogException(Exception exception) { Write("Exception", exception, null); }
        public static void LogException(Exception exception, Object context) { Write("Exception", exception, context); }
        public static void Assert(bool condition) { if (!condition) Write("Assert", "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assert", message, null); }
        public static void Assert(bool condition, string message) { if (!condition) Write("Assert", message, null); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) Write("Assert", message, context); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write("Assert", string.Format(format, args), null); }
        /// <summary>
        /// The DrawLine and DrawRay overloads draw nothing here, while Unity draws these lines in
        /// the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        /// <summary>
        /// Break does nothing here, while Unity pauses the editor.
        /// </summary>
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }
}
