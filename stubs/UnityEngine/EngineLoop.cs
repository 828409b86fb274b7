// Stand-in for the engine's player loop: messages to MonoBehaviours (found by reflection), coroutines, deferred
// destroys and scene loads, driven by the start (host/) and the tests through Step/RunUntil/RunFor/RunRealtime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;
namespace UnityEngine {
public static class EngineLoop {
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    static readonly List<Animator> animators = new List<Animator>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<(Object o, float t)> destroyQueue = new List<(Object, float)>();
    static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
    static List<MonoBehaviour> deferred;
    static SceneData loading;
    internal static readonly SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
    static volatile bool quit;
    /// Scene names by build index; a scene loaded by another name is appended.
    public static List<string> BuildScenes = new List<string> { "Init", "Game" };
    /// Called when a scene loads, to create that scene's objects (they get Awake/OnEnable once it returns).
    public static Action<Scene> SceneBuilder;

    enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit }
    static readonly Dictionary<Type, MethodInfo[]> msgCache = new Dictionary<Type, MethodInfo[]>();
    static MethodInfo[] Methods(Type t) {
        if (msgCache.TryGetValue(t, out var r)) return r;
        r = new MethodInfo[9];
        for (int i = 0; i < r.Length; i++) {
            var args = i == (int)Msg.OnApplicationPause ? new[] { typeof(bool) } : Type.EmptyTypes;
            for (var b = t; b != null && b != typeof(MonoBehaviour) && r[i] == null; b = b.BaseType)
                r[i] = b.GetMethod(((Msg)i).ToString(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
        }
        return msgCache[t] = r;
    }
    static void Send(MonoBehaviour m, Msg msg, object arg = null) {
        var mi = Methods(m.GetType())[(int)msg];
        if (mi == null) return;
        try {
            var r = mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
            if (msg == Msg.Start && r is IEnumerator e) StartCoroutine(m, e);
        } catch (Exception e) { Debug.LogException(e); }
    }
    static bool Live(MonoBehaviour m) => !m.destroyed && m.enabled && m.go.activeInHierarchy;

    // Lifecycle.
    internal static void Register(GameObject g) {
        if (g.transform.par == null && g.scene == null) g.scene = loading ?? SceneManager.active;
        var all = new List<GameObject>();
        void Walk(GameObject x) { if (!x.inWorld) { x.inWorld = true; all.Add(x); } foreach (var c in x.transform.children) Walk(c.go); }
        Walk(g);
        objects.AddRange(all);
        foreach (var x in all) { behaviours.AddRange(x.comps.OfType<MonoBehaviour>()); animators.AddRange(x.comps.OfType<Animator>()); }
        foreach (var x in all) foreach (var m in x.comps.OfType<MonoBehaviour>().ToArray()) if (!x.destroyed && x.activeInHierarchy) Wake(m);
    }
    internal static void Added(Component c) { if (c is Animator a) animators.Add(a); if (c is MonoBehaviour m) { behaviours.Add(m); if (m.go.activeInHierarchy) Wake(m); } }
    static void Wake(MonoBehaviour m) {
        if (deferred != null) { deferred.Add(m); return; }
        if (m.destroyed) return;
        if (!m.awoken) { m.awoken = true; Send(m, Msg.Awake); }
        if (m.destroyed || !m.go.activeInHierarchy || !m.enabled) return;
        if (!m.onEnabled) { m.onEnabled = true; Send(m, Msg.OnEnable); }
        if (!m.started && !m.queued) { m.queued = true; startQueue.Add(m); }
    }
    static void Sleep(MonoBehaviour m) {
        if (m.onEnabled) { m.onEnabled = false; Send(m, Msg.OnDisable); }
        m.StopAllCoroutines();
    }
    internal static void EnabledChanged(MonoBehaviour m) {
        if (!m.awoken || !m.go.activeInHierarchy) return;
        if (m.enabled) Wake(m);
        else if (m.onEnabled) { m.onEnabled = false; Send(m, Msg.OnDisable); }
    }
    internal static void ActivationChanged(GameObject g, bool active) {
        void Walk(GameObject x, bool top) {
            if (!top && !x.activeSelf) return;
            foreach (var m in x.comps.OfType<MonoBehaviour>().ToArray()) if (active) Wake(m); else Sleep(m);
            foreach (var c in x.transform.children.ToArray()) Walk(c.go, false);
        }
        Walk(g, true);
    }
    internal static void DestroyNow(Object o) {
        if (!o) return;
        if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
        if (o is MonoBehaviour m) { Sleep(m); if (m.awoken) Send(m, Msg.OnDestroy); }
        if (o is Component c) { c.go.comps.Remove(c); c.destroyed = true; return; }
        if (!(o is GameObject g)) { o.destroyed = true; return; }
        var all = new List<GameObject>();
        void Walk(GameObject x) { all.Add(x); foreach (var ch in x.transform.children) Walk(ch.go); }
        Walk(g);
        foreach (var x in all) if (x.activeInHierarchy) foreach (var b in x.comps.OfType<MonoBehaviour>().ToArray()) Sleep(b);
        foreach (var x in all) foreach (var b in x.comps.OfType<MonoBehaviour>().ToArray()) { b.StopAllCoroutines(); if (b.awoken) Send(b, Msg.OnDestroy); }
        foreach (var x in all) { x.destroyed = true; foreach (var k in x.comps) k.destroyed = true; }
        g.transform.par?.children.Remove(g.transform);
    }

    // Coroutines.
    internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator e) {
        if (e == null) return null;
        if (!m.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + m.name + "' is inactive!"); return null; }
        var c = new Coroutine { owner = m, routine = e };
        (m.routines ??= new List<Coroutine>()).Add(c);
        coroutines.Add(c);
        Advance(c);
        return c;
    }
    static void Advance(Coroutine c) {
        bool more;
        c.running = true;
        try { more = c.routine.MoveNext(); } catch (Exception e) { Debug.LogException(e); more = false; }
        c.running = false;
        if (!more || c.stopReq || c.done) { c.Finish(); return; }
        var y = c.routine.Current;
        c.frame = Time.frameCount;
        if (y is IEnumerator n) y = StartCoroutine(c.owner, n);
        else if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
        c.wait = y;
    }
    static bool Ready(Coroutine c) {
        switch (c.wait) {
            case Coroutine k: return k.done;
            case WaitForEndOfFrame _: return false;
        }
        if (c.frame >= Time.frameCount) return false;
        switch (c.wait) {
            case WaitForSeconds _: return Time.time >= c.until;
            case WWW w: return w.isDone;
            case AsyncOperation a: return a.isDone;
            default: return true;
        }
    }
    static void RunCoroutines(bool endOfFrame) {
        foreach (var c in coroutines.ToArray()) {
            if (c.done) continue;
            if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.Finish(); continue; }
            if (endOfFrame ? c.wait is WaitForEndOfFrame : Ready(c)) Advance(c);
        }
    }

    // Scenes.
    internal static void BuildScene(SceneData d) {
        loading = d; deferred = new List<MonoBehaviour>();
        try { SceneBuilder?.Invoke(new Scene(d)); } catch (Exception e) { Debug.LogException(e); }
        var list = deferred; deferred = null; loading = null;
        foreach (var m in list) if (!m.destroyed && m.go.activeInHierarchy) Wake(m);
    }

    // The frame loop.
    public static void Step(float deltaTime) {
        Time.Advance(deltaTime);
        SceneManager.ProcessLoads();
        while (startQueue.Count > 0) {
            var batch = startQueue.ToArray(); startQueue.Clear();
            foreach (var m in batch) { m.queued = false; if (!m.started && Live(m)) { m.started = true; Send(m, Msg.Start); } }
        }
        foreach (var m in behaviours.ToArray()) if (m.started && Live(m)) Send(m, Msg.Update);
        RunCoroutines(false);
        if (Time.timeScale > 0) foreach (var a in animators.ToArray()) if (!a.destroyed && a.isActiveAndEnabled) try { a.Step(); } catch (Exception e) { Debug.LogException(e); }
        foreach (var m in behaviours.ToArray()) if (m.started && Live(m)) Send(m, Msg.LateUpdate);
        RunCoroutines(true);
        for (bool any = true; any;) {
            var due = destroyQueue.Where(x => x.t <= Time.time).ToArray();
            any = due.Length > 0;
            destroyQueue.RemoveAll(x => x.t <= Time.time);
            foreach (var x in due) DestroyNow(x.o);
        }
        Input.EndFrame();
        behaviours.RemoveAll(m => m.destroyed);
        animators.RemoveAll(a => a.destroyed);
        objects.RemoveAll(g => g.destroyed);
        coroutines.RemoveAll(c => c.done);
    }
    public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1 / 30f) {
        float end = Time.unscaledTime + maxSeconds;
        while (!condition()) {
            if (Time.unscaledTime >= end || quit) return false;
            // While a request is in flight, simulated time runs at most ~5x real time so real HTTP can answer.
            if (WWW.Pending) WWW.completed.WaitOne(Math.Max(1, (int)(deltaTime * 200)));
            Step(deltaTime);
        }
        return true;
    }
    public static void RunFor(float seconds, float deltaTime = 1 / 30f) => RunUntil(() => false, seconds, deltaTime);
    public static void RunRealtime(CancellationToken token) {
        var sw = Stopwatch.StartNew();
        double last = 0;
        while (!token.IsCancellationRequested && !quit) {
            double now = sw.Elapsed.TotalSeconds;
            Step((float)(now - last)); last = now;
            // A targetFrameRate of -1 paces frames at 30 per second here, whereas Unity's desktop
            // players then render as fast as they can.
            double wait = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30) - (sw.Elapsed.TotalSeconds - now);
            if (wait > 0) token.WaitHandle.WaitOne(TimeSpan.FromSeconds(wait));
        }
    }
    public static void Quit() {
        foreach (var m in behaviours.ToArray()) if (!m.destroyed && m.go.activeInHierarchy) Send(m, Msg.OnApplicationQuit);
        PlayerPrefs.Save();
        quit = true;
    }
    public static void Pause(bool paused) {
        foreach (var m in behaviours.ToArray()) if (!m.destroyed && m.go.activeInHierarchy) Send(m, Msg.OnApplicationPause, paused);
    }
    public static void Reset() {
        foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.par == null) DestroyNow(g);
        objects.Clear(); behaviours.Clear(); animators.Clear(); coroutines.Clear(); destroyQueue.Clear(); startQueue.Clear();
        SceneManager.scenes.Clear(); SceneManager.pending.Clear(); SceneManager.active = null;
        deferred = null; loading = null; quit = false;
        Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
    }
}
}
