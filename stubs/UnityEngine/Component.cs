// Stand-in for UnityEngine.Component: a part of a GameObject; forwards lookups to its object.
using System;
namespace UnityEngine {
public class Component : Object {
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go?.name; set { if (go != null) go.name = value; } }
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string t) => go.tag == t;
    public Component GetComponent(Type t) => go.GetComponent(t);
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
    public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
}
}
