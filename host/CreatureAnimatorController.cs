// Placeholder content: the creatures' and heroes' animator controller, which this build lacks, in the plainest form
// that the game's own state behaviours imply. The base layer has one state per CreatureAnimationState, entered when
// "TargetState" asks for it, each carrying HeroFSM with "AnimationState n"; a layer answers the "Fire" trigger with
// the clip event "Fire" for CreatureScript.HandleAnimationEvent; the hit layer plays "Hit" with HeroHitFSM.
using System;
using System.Linq;
using UnityEngine;

public static class CreatureAnimatorController
{
    public static AnimatorController Make()
    {
        var states = Enum.GetValues(typeof(CreatureAnimationState)).Cast<int>()
            .Select(n => new AnimatorState { behaviours = new StateMachineBehaviour[] { new HeroFSM { StateEnterTrigger = "AnimationState " + n } } }).ToArray();
        var targets = states.Select((state, n) => new AnimatorStateTransition { destinationState = state, mode = AnimatorConditionMode.Equals, parameter = "TargetState", threshold = n });
        var fire = new AnimatorState { events = new[] { new AnimationEvent { functionName = "HandleAnimationEvent", stringParameter = "Fire" } } };
        var hit = new AnimatorState { behaviours = new StateMachineBehaviour[] { new HeroHitFSM() } };
        return new AnimatorController
        {
            layers = new[]
            {
                new AnimatorControllerLayer { states = states, anyStateTransitions = targets.ToArray() },
                Layer(fire, "Fire"),
                Layer(hit, "Hit"),
            }
        };
    }

    // A layer that rests in an empty state, plays the state on the trigger and returns once its clip has played.
    static AnimatorControllerLayer Layer(AnimatorState state, string trigger)
    {
        var empty = new AnimatorState { transitions = new[] { new AnimatorStateTransition { destinationState = state, mode = AnimatorConditionMode.If, parameter = trigger } } };
        state.transitions = new[] { new AnimatorStateTransition { destinationState = empty } };
        return new AnimatorControllerLayer { states = new[] { empty, state } };
    }

    /// Gives the creatures' and heroes' blank prefabs an Animator with this controller, as their prefabs would have.
    public static void Attach(string path, UnityEngine.Object asset)
    {
        if (asset is GameObject prefab && new[] { "Prefabs/Battle/Creatures/", "Prefabs/Battle/Heroes/", "hero/" }.Any(path.StartsWith))
            prefab.AddComponent<Animator>().runtimeAnimatorController = Make();
    }
}
