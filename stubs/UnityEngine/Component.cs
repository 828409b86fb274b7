// Stand-in for UnityEngine.Component.
using System;
using System.Collections.Generic;
namespace UnityEngine {
public class Component : Object {
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go?.name; set { if (go != null) go.name = value; } }
    public string tag { get => go.tag; set => go.tag = value; }
}
}
