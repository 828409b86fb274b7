// Stand-in for UnityEngine.Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
public class Transform : Component, IEnumerable {
    internal Transform par;
    internal readonly List<Transform> children = new List<Transform>();
    public Transform parent { get => par; set => SetParent(value); }
    public int childCount => children.Count;
    public Transform GetChild(int i) => children[i];
    public void SetParent(Transform p) { SetParent(p, true); }
    public void SetParent(Transform p, bool worldPositionStays) { par?.children.Remove(this); par = p; p?.children.Add(this); }
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}
public class RectTransform : Transform {
}
}
