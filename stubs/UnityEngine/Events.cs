// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvents that keep and invoke listeners.
// Listeners live beside the event object, so a copy made by Instantiate starts without them, as in the engine.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> listeners = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();
        protected List<Delegate> calls => listeners.GetValue(this, _ => new List<Delegate>());
        public void RemoveAllListeners() { calls.Clear(); }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
    }
}
