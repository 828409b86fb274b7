// Stand-in for UnityEngine.GameObject: components, active state, Find (blank placeholders for what no one made).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine {
public sealed class GameObject : Object {
    internal readonly List<Component> comps = new List<Component>();
    internal bool inWorld, placeholder;
    internal SceneManagement.SceneData scene;
    bool active = true;
    public Transform transform => (Transform)comps[0];
    public GameObject gameObject => this;
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public bool activeSelf => active;
    public bool activeInHierarchy { get { for (var t = transform; t != null; t = t.par) if (!t.go.active) return false; return true; } }
    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, true) { }
    public GameObject(string name, params Type[] components) : this(name, false) {
        foreach (var t in components) AddComponent(t);
        EngineLoop.Register(this);
    }
    internal GameObject(string name, bool register, bool rect = false) {
        this.name = name;
        comps.Add(rect ? new RectTransform { go = this } : new Transform { go = this });
        if (register) EngineLoop.Register(this);
    }
    internal void SetActiveRaw(bool v) => active = v;
    public void SetActive(bool v) {
        if (v == active) return;
        bool was = activeInHierarchy; active = v;
        if (inWorld && was != activeInHierarchy) EngineLoop.ActivationChanged(this, !was);
    }
    public bool CompareTag(string t) => tag == t;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type t) => AddComponent(t, false);
    Component AddComponent(Type t, bool wire) {
        if (typeof(Transform).IsAssignableFrom(t)) {
            if (t == typeof(RectTransform) && !(transform is RectTransform)) transform.BecomeRect();
            return transform;
        }
        var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        var c = (Component)(ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t)); // no field initializers then
        c.go = this; comps.Add(c);
        if (wire) Wire(c);
        if (inWorld) EngineLoop.Added(c);
        return c;
    }
    // Placeholders are asked for components they don't have: a blank one is added, its inspector fields
    // filled as the engine's serializer would: "" strings, empty arrays/lists, blank placeholders (kept out of the
    // scene, so they don't shadow the scene's objects; a field the start sets later just replaces them).
    Component Blank(Type t) => placeholder && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract ? AddComponent(t, true) : null;
    static int wiring;
    void Wire(Component c) {
        if (wiring > 2) return;
        wiring++;
        try {
            foreach (var f in Fields(c.GetType())) {
                var ft = f.FieldType;
                if (f.IsStatic || f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract) {
                    var g = Placeholder(f.Name, null, false);
                    f.SetValue(c, ft == typeof(GameObject) ? g : g.GetComponent(ft));
                }
            }
        } finally { wiring--; }
    }
    public Component GetComponent(Type t) { foreach (var c in comps) if (!c.destroyed && t.IsInstanceOfType(c)) return c; return Blank(t); }
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
    public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
    public T GetComponentInChildren<T>(bool includeInactive) {
        var r = Collect<T>(includeInactive, true);
        return r.Count > 0 ? r[0] : (T)(object)Blank(typeof(T));
    }
    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) {
        var r = Collect<T>(includeInactive, false);
        if (r.Count == 0 && Blank(typeof(T)) is T b) r.Add(b);
        return r.ToArray();
    }
    List<T> Collect<T>(bool inactive, bool first) {
        var r = new List<T>();
        void Walk(GameObject g) {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (var c in g.comps) if (!c.destroyed && c is T x) { r.Add(x); if (first) return; }
            foreach (var ch in g.transform.children) { if (first && r.Count > 0) return; Walk(ch.go); }
        }
        Walk(this);
        return r;
    }
    public T GetComponentInParent<T>() {
        for (var t = transform; t != null; t = t.par) foreach (var c in t.go.comps) if (!c.destroyed && c is T x) return x;
        return (T)(object)Blank(typeof(T));
    }

    public static GameObject Find(string path) {
        var r = FindReal(path);
        if (r) return r;
        Transform cur = null;
        foreach (var seg in path.Trim('/').Split('/')) {
            var next = cur == null ? FindReal(seg)?.transform : cur.FindReal(seg);
            // Each segment that no active object matches gets a placeholder, so Find never returns
            // null here, unlike Unity, which returns null when nothing is found.
            if (!next) next = Placeholder(seg, cur, cur == null || cur.go.inWorld).transform;
            cur = next;
        }
        return cur.go;
    }
    static GameObject FindReal(string path) {
        bool rootOnly = path.StartsWith("/");
        var segs = path.Trim('/').Split(new[] { '/' }, 2);
        foreach (var g in EngineLoop.objects)
            if (!g.destroyed && g.name == segs[0] && (!rootOnly || g.transform.par == null) && g.activeInHierarchy) {
                if (segs.Length == 1) return g;
                var t = g.transform.FindReal(segs[1]);
                if (t && t.go.activeInHierarchy) return t.go;
            }
        return null;
    }
    internal static GameObject Placeholder(string name, Transform parent, bool register) {
        var g = new GameObject(name, false, true) { placeholder = true };
        if (parent != null) g.transform.SetParent(parent, false);
        if (register) EngineLoop.Register(g);
        return g;
    }
}
}
