/*
 * Forwards messages to Unity's console at log, warning or error level. A context that isn't a
 * UnityEngine.Object becomes null through the as cast.
 */
using UnityEngine;

/// <summary>
/// 日志输出
/// </summary>
public class HBLog
{
    public static void Debug(string msg, object ctx = null)
    {
        UnityEngine.Debug.Log(msg, ctx as Object);
    }

    public static void Info(string msg)
    {
        UnityEngine.Debug.Log(msg);
    }

    public static void Warning(string msg, object ctx = null)
    {
        UnityEngine.Debug.LogWarning(msg, ctx as Object);
    }

    public static void Error(string msg)
    {
        UnityEngine.Debug.LogError(msg);
    }
}
