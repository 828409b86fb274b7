// Stand-in for the engine's animation types (Animator and friends). Nothing is animated: the
// animator keeps its parameters; with no controller it plays no states and sends no events.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace UnityEngine
{
    // Parameters are runtime state kept beside the animator, so a copy made by Instantiate starts blank.
    public class Animator : Behaviour
    {
        class State { public Dictionary<string, float> f = new(); public Dictionary<string, int> i = new(); public Dictionary<string, bool> b = new(); public Dictionary<int, float> w = new(); }
        static readonly ConditionalWeakTable<Animator, State> states = new ConditionalWeakTable<Animator, State>();
        State S => states.GetValue(this, _ => new State());
        Dictionary<string, float> F => S.f;
        Dictionary<string, int> I => S.i;
        Dictionary<string, bool> B => S.b;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public void SetFloat(string name, float v) { F[name] = v; }
        public float GetFloat(string name) => F.TryGetValue(name, out float v) ? v : 0;
        public void SetInteger(string name, int v) { I[name] = v; }
        public int GetInteger(string name) => I.TryGetValue(name, out int v) ? v : 0;
        public void SetBool(string name, bool v) { B[name] = v; }
        public bool GetBool(string name) => B.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) { B[name] = true; }
        public void ResetTrigger(string name) { B[name] = false; }
        public void SetLayerWeight(int layer, float w) { S.w[layer] = w; }
        public float GetLayerWeight(int layer) => S.w.TryGetValue(layer, out float w) ? w : layer == 0 ? 1 : 0;
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layer) => new AnimatorClipInfo[0];
        public void Rebind() { states.AddOrUpdate(this, new State()); }
    }

    public struct AnimatorStateInfo { public int fullPathHash; }

    public struct AnimatorClipInfo { public AnimationClip clip; public float weight; }

    public class AnimationEvent { public string stringParameter; }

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
