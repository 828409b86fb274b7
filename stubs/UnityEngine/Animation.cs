// Stand-in for the engine's animation types (Animator and friends). Nothing is drawn: the animator keeps its
// parameters, and when its controller is an AnimatorController the frame loop plays it (states entered on their
// transitions, their StateMachineBehaviours called, their clip events sent to the object's components). Any other
// controller, or none, plays no states and sends no events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine
{
    // Parameters and playing states are runtime state kept beside the animator, so a copy made by Instantiate starts blank.
    public class Animator : Behaviour
    {
        class State
        {
            public Dictionary<string, float> f = new(); public Dictionary<string, int> i = new(); public Dictionary<string, bool> b = new(); public HashSet<string> t = new(); public Dictionary<int, float> w = new();
            public AnimatorState[] playing; public bool[] played; public Dictionary<StateMachineBehaviour, StateMachineBehaviour> copies = new();
        }
        static readonly ConditionalWeakTable<Animator, State> states = new ConditionalWeakTable<Animator, State>();
        State S => states.GetValue(this, _ => new State());
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public void SetFloat(string name, float v) { S.f[name] = v; }
        public void SetInteger(string name, int v) { S.i[name] = v; }
        public void SetBool(string name, bool v) { S.b[name] = v; }
        public void SetTrigger(string name) { S.t.Add(name); }
        public void ResetTrigger(string name) { S.t.Remove(name); }
        public void SetLayerWeight(int layer, float w) { S.w[layer] = w; }
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layer) => new AnimatorClipInfo[0];
        public void Rebind() { states.AddOrUpdate(this, new State()); }

        // One frame of the controller: each layer enters its first state, then plays the clip of the state it is in (its
        // events, sent on the state's first frame) and takes the first transition whose condition holds: any-state
        // transitions lead only to another state; a trigger is used up by the transition it takes.
        internal void Step()
        {
            if (!(runtimeAnimatorController is AnimatorController c)) return;
            var s = S;
            if (s.playing == null)
            {
                s.playing = new AnimatorState[c.layers.Length]; s.played = new bool[c.layers.Length];
                for (int l = 0; l < c.layers.Length; l++) Enter(l, c.layers[l].states[0]);
                return;
            }
            for (int l = 0; l < c.layers.Length; l++)
            {
                var at = s.playing[l];
                if (!s.played[l]) { s.played[l] = true; foreach (var e in at.events) Send(e); }
                var next = c.layers[l].anyStateTransitions.Where(x => x.destinationState != at).Concat(at.transitions).FirstOrDefault(Holds);
                if (next == null) continue;
                if (next.mode == AnimatorConditionMode.If) s.t.Remove(next.parameter);
                foreach (var b in at.behaviours) Own(b).OnStateExit(this, default, l);
                Enter(l, next.destinationState);
            }
        }
        bool Holds(AnimatorStateTransition x) => x.mode switch
        {
            AnimatorConditionMode.If => S.t.Contains(x.parameter) || S.b.TryGetValue(x.parameter, out bool v) && v,
            AnimatorConditionMode.Equals => S.i.TryGetValue(x.parameter, out int v) && v == x.threshold,
            _ => true,
        };
        void Enter(int layer, AnimatorState state)
        {
            S.playing[layer] = state; S.played[layer] = false;
            foreach (var b in state.behaviours) Own(b).OnStateEnter(this, default, layer);
        }
        // Each animator has its own copies of the controller's behaviours, as in the engine.
        StateMachineBehaviour Own(StateMachineBehaviour b) => S.copies.TryGetValue(b, out var o) ? o : S.copies[b] = Instantiate(b);
        // An event calls the method of its name on each component of the object, with the event.
        void Send(AnimationEvent e)
        {
            foreach (var m in gameObject.GetComponents<MonoBehaviour>())
                m.GetType().GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(AnimationEvent) }, null)
                    ?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, new object[] { e }, null);
        }
    }

    // A controller's content, as the engine's editor shapes it: layers of states; a layer starts in its first state.
    public class AnimatorController : RuntimeAnimatorController { public AnimatorControllerLayer[] layers; }
    public class AnimatorControllerLayer { public AnimatorState[] states; public AnimatorStateTransition[] anyStateTransitions = new AnimatorStateTransition[0]; }
    // A transition of mode None is the exit-time one: it leaves the state once its clip has played.
    public class AnimatorState
    {
        public AnimationEvent[] events = new AnimationEvent[0];
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        public AnimatorStateTransition[] transitions = new AnimatorStateTransition[0];
    }
    public class AnimatorStateTransition { public AnimatorState destinationState; public AnimatorConditionMode mode; public string parameter; public float threshold; }
    public enum AnimatorConditionMode { None, If, Equals }

    public struct AnimatorStateInfo { }

    public struct AnimatorClipInfo { public AnimationClip clip; public float weight; }

    public class AnimationEvent { public string stringParameter; public string functionName; }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class AnimationClip : Object { }
    public class RuntimeAnimatorController : Object { }
    public class Animation : Behaviour { }
    public class ScriptableObject : Object { }
}
