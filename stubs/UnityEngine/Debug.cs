// Stand-in for UnityEngine.Debug: writes to the console, prefixed by level.
using System;
namespace UnityEngine {
public enum LogType { Error, Assert, Warning, Log, Exception }
public static class Debug {
    public static bool isDebugBuild { get; set; }
    public static void Log(object m) => Write(LogType.Log, m);
    /// <summary>
    /// The context object is ignored here; Unity uses it to highlight that object in the editor.
    /// </summary>
    public static void Log(object m, Object context) => Write(LogType.Log, m);
    public static void LogWarning(object m) => Write(LogType.Warning, m);
    public static void LogWarning(object m, Object context) => Write(LogType.Warning, m);
    public static void LogError(object m) => Write(LogType.Error, m);
    public static void LogError(object m, Object context) => Write(LogType.Error, m);
    public static void LogException(Exception e) => Write(LogType.Exception, e);
    public static void LogException(Exception e, Object context) => Write(LogType.Exception, e);
    static void Write(LogType t, object m) {
        string s = m?.ToString() ?? "Null";
        Console.Out.WriteLine("[" + t + "] " + s);
        Application.Raise(s, m is Exception e ? e.StackTrace : "", t);
    }
}
}
