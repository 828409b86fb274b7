// Stand-in for UnityEngine.Transform and RectTransform: hierarchy, local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
public class Transform : Component, IEnumerable {
    internal Transform par;
    internal List<Transform> children = new List<Transform>();
    Vector3 lp, ls = Vector3.one;
    Quaternion lr = Quaternion.identity;
    public Transform parent { get => par; set => SetParent(value); }
    public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
    public int childCount => children.Count;
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (t == p) return true; return false; }
    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays) {
        if (p != null && p.IsChildOf(this)) return;
        bool was = go.activeInHierarchy;
        Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
        var sc = root.go.scene;
        par?.children.Remove(this);
        par = p; p?.children.Add(this);
        if (p == null) go.scene = sc;
        if (worldPositionStays) {
            position = wp; rotation = wr;
            if (p != null) { var s = p.lossyScale; ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z)); } else ls = ws;
        }
        if (go.inWorld && was != go.activeInHierarchy) EngineLoop.ActivationChanged(go, !was);
    }
    static float Div(float a, float b) => b == 0 ? 0 : a / b;
    /// <summary>
    /// A root transform keeps its place here, while Unity lets SetSiblingIndex reorder root objects
    /// within their scene.
    /// </summary>
    public void SetSiblingIndex(int i) { if (par == null) return; par.children.Remove(this); par.children.Insert(Math.Clamp(i, 0, par.children.Count), this); }
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    // Relative path lookup; under a placeholder, what is missing is a placeholder too.
    public Transform Find(string path) {
        var t = FindReal(path);
        if (t || !go.placeholder) return t;
        t = this;
        // Unity's Transform.Find gives null for any missing child, but here each missing segment
        // becomes a new placeholder child of the previous one.
        foreach (var seg in path.Split('/')) t = t.FindReal(seg) ?? GameObject.Placeholder(seg, t, go.inWorld).transform;
        return t;
    }
    public Transform FindChild(string path) => Find(path);
    internal Transform FindReal(string path) {
        var t = this;
        foreach (var seg in path.Split('/')) {
            Transform n = null;
            foreach (var c in t.children) if (!c.destroyed && c.name == seg) { n = c; break; }
            if (n == null) return null;
            t = n;
        }
        return t;
    }
    internal void BecomeRect() {
        var r = new RectTransform { go = go, par = par, children = children, lp = lp, lr = lr, ls = ls };
        go.comps[0] = r;
        if (par != null) par.children[par.children.IndexOf(this)] = r;
        foreach (var c in children) c.par = r;
        destroyed = true;
    }

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
    public Vector3 position { get => par == null ? lp : par.TransformPoint(lp); set => lp = par == null ? value : par.InverseTransformPoint(value); }
    public Quaternion rotation { get => par == null ? lr : par.rotation * lr; set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 TransformPoint(Vector3 p) { var v = lr * Vector3.Scale(ls, p) + lp; return par == null ? v : par.TransformPoint(v); }
    public Vector3 InverseTransformPoint(Vector3 w) {
        var v = Quaternion.Inverse(lr) * ((par == null ? w : par.InverseTransformPoint(w)) - lp);
        return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
    }
    public void Rotate(Vector3 euler) => lr = lr * Quaternion.Euler(euler);
    public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
    public void LookAt(Vector3 target) => LookAt(target, Vector3.up);
    public void LookAt(Vector3 target, Vector3 worldUp) { var d = target - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp); }
    public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
    public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
}

public class RectTransform : Transform {
    public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100);
    static Vector2 S(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    /// <summary>
    /// Here anchoredPosition is just the x and y of localPosition, whereas Unity measures it from
    /// the anchor reference point, so the two differ when the anchors do not meet at the parent's
    /// pivot.
    /// </summary>
    public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    public Vector2 offsetMin {
        get => anchoredPosition - S(sizeDelta, pivot);
        set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += S(d, Vector2.one - pivot); }
    }
    public Vector2 offsetMax {
        get => anchoredPosition + S(sizeDelta, Vector2.one - pivot);
        set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += S(d, pivot); }
    }
    public Rect rect {
        get {
            var s = sizeDelta;
            if (parent is RectTransform p) { var ps = p.rect; s += S(new Vector2(ps.width, ps.height), anchorMax - anchorMin); }
            return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
        }
    }
}
}
