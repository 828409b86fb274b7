// Stand-in for UnityEngine.Behaviour and MonoBehaviour.
using System;
using System.Collections;
namespace UnityEngine {
public class Behaviour : Component {
    public bool enabled { get; set; } = true;
    public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
}
public class MonoBehaviour : Behaviour {
}
}
