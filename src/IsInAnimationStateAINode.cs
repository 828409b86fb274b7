/*
 * Condition that holds when a blackboard creature, self by default, is alive and in the given
 * animation state. A missing or dead creature fails the check.
 */
using UnityEngine;

public class IsInAnimationStateAINode : ConditionAINode
{
    private BlackboardProperty<Creature> TargetCreature;
    private CreatureAnimationState AnimationState;
    public IsInAnimationStateAINode(CreatureAnimationState animationState, BlackboardProperty<Creature> target = null)
    {
        this.AnimationState = animationState;
        this.TargetCreature = target ?? Creature.SelfTarget;
    }
    protected override bool IsMet(AIContext context)
    {
        Creature target = context.Creature.Blackboard.Get(TargetCreature);
        if (target == null || target.IsDead)
        {
            return false;
        }
        return target.IsInAnimationState(AnimationState, true);
    }

}
