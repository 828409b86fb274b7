// Stand-in for UnityEngine.Behaviour and MonoBehaviour: enabled state and coroutines (messages are sent by EngineLoop).
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
public class Behaviour : Component {
    bool disabled; // inverted so components made without a constructor start enabled
    public bool enabled {
        get => !disabled;
        set { if (disabled != value) return; disabled = !value; if (this is MonoBehaviour m && go != null && go.inWorld) EngineLoop.EnabledChanged(m); }
    }
    public bool isActiveAndEnabled => enabled && go != null && go.activeInHierarchy;
}
public class MonoBehaviour : Behaviour {
    internal bool awoken, started, onEnabled, queued;
    internal List<Coroutine> routines;
    internal void ResetState() { awoken = started = onEnabled = queued = false; routines = null; }
    public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine c) { if (c != null) c.Stop(); }
    public void StopCoroutine(IEnumerator routine) { if (routines != null) foreach (var c in routines.ToArray()) if (c.routine == routine) c.Stop(); }
    public void StopAllCoroutines() { if (routines != null) foreach (var c in routines.ToArray()) c.Stop(); }
}
}
