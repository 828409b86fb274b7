// Stand-in for UnityEngine.Screen: a fixed-size screen.
namespace UnityEngine {
public static class Screen {
    /// <summary>
    /// Settable here, while Unity's Screen.width is read-only.
    /// </summary>
    public static int width { get; set; } = 1280;
    public static int height { get; set; } = 720;
    public static float dpi { get; set; } = 160;
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
}
}
