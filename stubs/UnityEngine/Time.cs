// Stand-in for UnityEngine.Time, advanced by EngineLoop.Step.
namespace UnityEngine {
public static class Time {
    public static float time { get; private set; }
    public static float deltaTime { get; private set; }
    public static float unscaledTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    /// <summary>
    /// Grows only by each step's dt here, not by wall-clock time as in Unity.
    /// </summary>
    public static float realtimeSinceStartup { get; private set; }
    public static int frameCount { get; private set; }
    public static float timeScale { get; set; } = 1;
    internal static void Advance(float dt) {
        unscaledDeltaTime = dt; deltaTime = dt * timeScale;
        time += deltaTime; unscaledTime += dt; realtimeSinceStartup += dt; frameCount++;
    }
    internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
}
}
