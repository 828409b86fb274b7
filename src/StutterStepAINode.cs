/*
 * Alternates the creature between a walking phase, in which it closes on and aims at its
 * auto-attack target, and a waiting phase, in which it stands still. Phases switch on battle time,
 * and each switch clears the auto-attack target, so a targeting node must supply a new one. The
 * node always succeeds.
 */
using UnityEngine;

public class StutterStepAINode : MovementAINode
{

    private int NextStateTime;
    /// <summary>
    /// Starts as WALKING, the enum's first value.
    /// </summary>
    State state;
    int DurationOfWalkPhase;
    int DurationOfStopPhase;

    private enum State
    {
        WALKING,
        WAITING
    }
    public StutterStepAINode(int durationOfWalkPhase = 1000, int durationOfStopPhase = 1000)
    {
        DurationOfWalkPhase = durationOfWalkPhase;
        DurationOfStopPhase = durationOfStopPhase;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Battle battle = context.Battle;
        Creature creature = context.Creature;
        
        switch (state)
        {
            
            case State.WAITING:
                if (battle.Milliseconds >= NextStateTime)
                {
                    creature.SetAutoAttackTarget(null);
                    state = State.WALKING;
                    NextStateTime = battle.Milliseconds + DurationOfWalkPhase;
                }
                break;
            case State.WALKING:
                if (creature.HasAutoAttackTarget())
                {
                    Creature pauseTarget = creature.GetAutoAttackTarget();
                    MoveIntoRange(creature, pauseTarget.Position);
                    creature.AimAt(pauseTarget.Position, 0);
                }
                if (battle.Milliseconds >= NextStateTime)
                {
                    creature.SetAutoAttackTarget(null);
                    state = State.WAITING;
                    // With the default durations, a switch at 3000 ms starts a stop phase that
                    // lasts until 4000 ms.
                    NextStateTime = battle.Milliseconds + DurationOfStopPhase;
                    creature.Representation.StopMoving();
                }
                break;
        }

        return AINodeStatus.SUCCESS;

    }

}
