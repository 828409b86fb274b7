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
        if (context.Creature.HasAutoAttackTarget())
        {
            Creature target = context.Creature.GetAutoAttackTarget();
            MoveIntoRange(context.Creature, target.Position);
            context.Creature.AimAt(target.Position, 0);
        }
        return AINodeStatus.SUCCESS;
    }
}
