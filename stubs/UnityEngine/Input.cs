// Stand-in for UnityEngine.Input: only the keys that the start or a test presses (Press/Release); no touches.
using System.Collections.Generic;
namespace UnityEngine {
public enum KeyCode {
    None, Backspace, Tab, Return, Escape, Space, BackQuote, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
    UpArrow, DownArrow, LeftArrow, RightArrow, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1
}
public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public struct Touch {
    public Vector2 position { get; set; }
    public Vector2 deltaPosition { get; set; }
    public float deltaTime { get; set; }
    public TouchPhase phase { get; set; }
}
public static class Input {
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
    static Touch[] touches = new Touch[0];
    public static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
    public static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
    public static bool GetKey(KeyCode k) => held.Contains(k);
    public static bool GetKeyDown(KeyCode k) => down.Contains(k);
    public static bool GetKeyUp(KeyCode k) => up.Contains(k);
    /// <summary>
    /// Always zero in this stub, since touches only ever holds an empty array, whereas Unity
    /// reports the touches currently on the screen.
    /// </summary>
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int i) => touches[i];
    internal static void EndFrame() { down.Clear(); up.Clear(); }
    internal static void Reset() { held.Clear(); EndFrame(); touches = new Touch[0]; }
}
}
