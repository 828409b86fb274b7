// Stand-in for the Android display-metrics plug-in: the engine stand-in's screen as the device display.
using UnityEngine;

public static class DisplayMetricsAndroid
{
    public static float XDPI { get { return Screen.dpi; } }
    public static int WidthPixels { get { return Screen.width; } }
}
