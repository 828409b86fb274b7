// Stand-in for UnityEngine.Object: identity, names, lifetime (Destroy, Instantiate, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine {
public class Object {
    string nm;
    public virtual string name { get => nm; set => nm = value; }
    internal bool destroyed;
    /// <summary>
    /// This ID comes from the runtime's identity hash, which two live objects can share, unlike
    /// Unity, which gives each object its own unique instance ID.
    /// </summary>
    public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    public static bool operator ==(Object a, Object b) { bool an = a is null || a.destroyed, bn = b is null || b.destroyed; return an || bn ? an && bn : ReferenceEquals(a, b); }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && destroyed;
    public override int GetHashCode() => GetInstanceID();
    public override string ToString() => name + " (" + GetType().Name + ")";

    public static void Destroy(Object o) => Destroy(o, 0f);
    public static void Destroy(Object o, float t) { if (o) EngineLoop.destroyQueue.Add((o, Time.time + t)); }
    public static void DestroyImmediate(Object o) => EngineLoop.DestroyNow(o);
    public static void DestroyImmediate(Object o, bool allowDestroyingAssets) => EngineLoop.DestroyNow(o);
    /// <summary>
    /// For an object that has a parent, this stub moves its whole root hierarchy into the kept
    /// scene, whereas Unity accepts only root objects (or components on them) and logs a warning
    /// for any other.
    /// </summary>
    public static void DontDestroyOnLoad(Object o) {
        var g = o as GameObject ?? (o as Component)?.gameObject;
        if (g) { g = g.transform.root.gameObject; g.scene = EngineLoop.DontDestroyScene; }
    }

    public static Object Instantiate(Object o) => Clone(o, null, null);
    public static Object Instantiate(Object o, Transform parent) => Instantiate(o, parent, false);
    public static Object Instantiate(Object o, Transform parent, bool worldStays) => Clone(o, parent, null, worldStays);
    public static Object Instantiate(Object o, Vector3 pos, Quaternion rot) => Clone(o, null, (pos, rot));
    public static Object Instantiate(Object o, Vector3 pos, Quaternion rot, Transform parent) => Clone(o, parent, (pos, rot));
    public static T Instantiate<T>(T o) where T : Object => (T)Clone(o, null, null);
    public static T Instantiate<T>(T o, Transform parent) where T : Object => (T)Clone(o, parent, null);
    public static T Instantiate<T>(T o, Transform parent, bool worldStays) where T : Object => (T)Clone(o, parent, null, worldStays);
    public static T Instantiate<T>(T o, Vector3 pos, Quaternion rot) where T : Object => (T)Clone(o, null, (pos, rot));
    public static T Instantiate<T>(T o, Vector3 pos, Quaternion rot, Transform parent) where T : Object => (T)Clone(o, parent, (pos, rot));

    static Object Clone(Object o, Transform parent, (Vector3 p, Quaternion r)? at, bool worldStays = false) {
        if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
        var src = o as GameObject ?? (o as Component)?.gameObject;
        // Assets such as a Material are copied shallowly here, so the clone shares the source's
        // dictionaries and later changes show in both, unlike Unity, which gives the clone
        // independent property values.
        if (src is null) { var c = (Object)o.MemberwiseClone(); c.name = o.name + "(Clone)"; return c; }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var root = CloneTree(src, map);
        root.name = src.name + "(Clone)";
        foreach (var v in map.Values.ToArray()) if (v is Component c && !(c is Transform)) RemapFields(c, map);
        var t = root.transform;
        t.par = null;
        if (at != null) { t.SetParent(parent, false); t.position = at.Value.p; t.rotation = at.Value.r; }
        else t.SetParent(parent, worldStays);
        EngineLoop.Register(root);
        return o is GameObject ? root : (Object)map[o];
    }
    static GameObject CloneTree(GameObject s, Dictionary<object, object> map) {
        var g = new GameObject(s.name, false) { tag = s.tag, layer = s.layer, placeholder = s.placeholder };
        g.SetActiveRaw(s.activeSelf);
        map[s] = g;
        foreach (var c in s.comps) {
            var k = (Component)c.MemberwiseClone();
            k.go = g; k.destroyed = false;
            if (k is MonoBehaviour m) m.ResetState();
            if (k is Transform kt) { kt.children = new List<Transform>(); kt.par = null; g.comps[0] = kt; }
            else g.comps.Add(k);
            map[c] = k;
        }
        foreach (var ch in s.transform.children) { var cg = CloneTree(ch.gameObject, map); cg.transform.par = g.transform; g.transform.children.Add(cg.transform); }
        return g;
    }
    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
    internal static FieldInfo[] Fields(Type t) {
        if (fieldCache.TryGetValue(t, out var f)) return f;
        var l = new List<FieldInfo>();
        for (var b = t; b != typeof(Component) && b != typeof(Behaviour) && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
            l.AddRange(b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
        return fieldCache[t] = l.ToArray();
    }
    static void RemapFields(object o, Dictionary<object, object> map) {
        // Every instance field is carried across, private and unserialized ones included, whereas
        // Unity's Instantiate copies only serialized fields and leaves the rest at their defaults.
        foreach (var f in Fields(o.GetType())) { var v = f.GetValue(o); var n = Copy(v, map); if (!ReferenceEquals(n, v)) f.SetValue(o, n); }
    }
    // Values held by cloned components: references into the cloned hierarchy point at the copies; arrays, lists and
    // serializable objects are copied; other references are shared.
    static object Copy(object v, Dictionary<object, object> map) {
        if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
        if (map.TryGetValue(v, out var m)) return m;
        if (v is Object) return v;
        if (v is Array a) { var n = (Array)a.Clone(); map[v] = n; for (int i = 0; i < n.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i); return n; }
        var t = v.GetType();
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
            var l = (IList)Activator.CreateInstance(t); map[v] = l; foreach (var e in (IList)v) l.Add(Copy(e, map)); return l;
        }
        if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return v;
        var c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
        map[v] = c; RemapFields(c, map); return c;
    }

    public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    public static Object[] FindObjectsOfType(Type t) {
        var r = new List<Object>();
        foreach (var g in EngineLoop.objects.ToArray())
            if (!g.destroyed && g.activeInHierarchy) { if (t.IsInstanceOfType(g)) r.Add(g); foreach (var c in g.comps) if (!c.destroyed && t.IsInstanceOfType(c)) r.Add(c); }
        return r.ToArray();
    }
}
}
