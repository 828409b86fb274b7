/*
 * Chases a blackboard creature, the auto-attack target by default, into attack range and aims at
 * it. It succeeds every tick, even with no living target, so it never blocks a sequence.
 */
using UnityEngine;

public class MoveToTargetAINode : MovementAINode
{
    private BlackboardProperty<Creature> TargetVariable;
    public MoveToTargetAINode()
    {
        TargetVariable = Creature.AutoAttackTarget;
    }

    public MoveToTargetAINode(BlackboardProperty<Creature> targetVariable)
    {
        TargetVariable = targetVariable;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Creature target = context.Creature.Blackboard.Get(TargetVariable);
        if (target != null && !target.IsDead)
        {
            MoveIntoRange(context.Creature, target.Position);
            context.Creature.AimAt(target.Position, 0);
        }
        return AINodeStatus.SUCCESS;
    }
}
