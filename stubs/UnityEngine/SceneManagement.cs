// Stand-in for UnityEngine.SceneManagement: scenes by name/build index; loads happen at the next frame
// and EngineLoop.SceneBuilder fills them (a scene no one builds is valid and empty).
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine.SceneManagement {
public enum LoadSceneMode { Single, Additive }
internal class SceneData { public string name; public int buildIndex; public bool loaded; }
public struct Scene {
    internal readonly SceneData d;
    internal Scene(SceneData d) { this.d = d; }
    public string name => d?.name;
    public int buildIndex => d?.buildIndex ?? -1;
    public int handle => d == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(d);
    public bool IsValid() => d != null && SceneManager.scenes.Contains(d);
    public bool isLoaded => IsValid() && d.loaded;
    public GameObject[] GetRootGameObjects() { var s = d; return EngineLoop.objects.Where(g => !g.destroyed && g.transform.parent == null && g.scene == s).ToArray(); }
}
public static class SceneManager {
    internal static readonly List<SceneData> scenes = new List<SceneData>();
    internal static SceneData active;
    internal static readonly List<(SceneData, AsyncOperation, LoadSceneMode)> pending = new List<(SceneData, AsyncOperation, LoadSceneMode)>();
    public static Scene GetSceneByName(string name) => new Scene(scenes.LastOrDefault(s => s.name == name));
    public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; active = s.d; return true; }
    public static void LoadScene(int i) => LoadSceneAsync(EngineLoop.BuildScenes[i], LoadSceneMode.Single);
    public static void LoadScene(int i, LoadSceneMode m) => LoadSceneAsync(EngineLoop.BuildScenes[i], m);
    public static void LoadScene(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
    public static void LoadScene(string name, LoadSceneMode m) => LoadSceneAsync(name, m);
    public static AsyncOperation LoadSceneAsync(int i) => LoadSceneAsync(EngineLoop.BuildScenes[i], LoadSceneMode.Single);
    public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
    public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode m) {
        // A name missing from the build list is appended and loaded here, whereas Unity refuses to
        // load a scene that is not in the build settings and logs an error.
        if (!EngineLoop.BuildScenes.Contains(name)) EngineLoop.BuildScenes.Add(name);
        var d = new SceneData { name = name, buildIndex = EngineLoop.BuildScenes.IndexOf(name) };
        var op = new AsyncOperation();
        scenes.Add(d); pending.Add((d, op, m));
        return op;
    }
    public static bool UnloadScene(string name) => UnloadScene(GetSceneByName(name));
    public static bool UnloadScene(Scene s) {
        if (!s.IsValid()) return false;
        foreach (var g in s.GetRootGameObjects()) EngineLoop.DestroyNow(g);
        scenes.Remove(s.d);
        if (active == s.d) active = scenes.FirstOrDefault(x => x.loaded);
        return true;
    }
    // Runs the loads asked since the last frame.
    internal static void ProcessLoads() {
        while (pending.Count > 0) {
            var (d, op, m) = pending[0]; pending.RemoveAt(0);
            if (m == LoadSceneMode.Single) {
                foreach (var g in EngineLoop.objects.ToArray()) if (!g.destroyed && g.transform.parent == null && g.scene != EngineLoop.DontDestroyScene) EngineLoop.DestroyNow(g);
                scenes.RemoveAll(s => s != d && !pending.Any(p => p.Item1 == s));
            }
            d.loaded = true;
            if (m == LoadSceneMode.Single || active == null) active = d;
            EngineLoop.BuildScene(d);
            op.progress = 1; op.isDone = true;
        }
    }
}
}
