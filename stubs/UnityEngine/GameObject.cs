// Stand-in for UnityEngine.GameObject.
using System;
using System.Collections.Generic;
namespace UnityEngine {
public sealed class GameObject : Object {
    internal Transform tr;
    public Transform transform => tr;
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
    public GameObject() : this("New Game Object") { }
    public GameObject(string name) { this.name = name; tr = new Transform(); tr.go = this; }
    public void SetActive(bool v) { activeSelf = v; }
}
}
