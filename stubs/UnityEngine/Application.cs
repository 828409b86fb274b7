// Stand-in for UnityEngine.Application and the platform enums the scripts read.
using System;
using System.IO;
namespace UnityEngine {
public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown }
public static class Application {
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;
    internal static void Raise(string s, string st, LogType t) => logMessageReceived?.Invoke(s, st, t);
    /// <summary>
    /// Always LinuxPlayer here, unlike Unity, which reports the platform actually running.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    public static bool isEditor => false;
    public static bool isPlaying => true;
    public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
    public static int targetFrameRate { get; set; } = -1;
    public static string version { get; set; } = "1.0";
    // PERSISTENT_DATA_PATH chooses where the game keeps its files; default: the current directory.
    public static string persistentDataPath { get; set; } = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Directory.GetCurrentDirectory();
    public static void Quit() => EngineLoop.Quit();
    /// <summary>
    /// Only logs the address, unlike Unity, which opens it in the default browser.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
}
}
