// Stand-in for the engine's coroutine handles and yield instructions (resumed by EngineLoop).
using System;
using System.Collections;
namespace UnityEngine {
public class YieldInstruction { }
public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal object wait;
    internal float until;
    internal int frame;
    internal bool done, running, stopReq;
    internal void Stop() { if (running) stopReq = true; else Finish(); }
    internal void Finish() { done = true; owner.routines?.Remove(this); }
}
public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public class AsyncOperation : YieldInstruction {
    public bool isDone { get; internal set; }
    public float progress { get; internal set; }
}
}
