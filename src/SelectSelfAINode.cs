/*
 * Stores the creature itself in a blackboard property. A null argument falls back to the
 * auto-attack target property.
 */
using UnityEngine;

public class SelectSelfAINode : TaskAINode
{
    private BlackboardProperty<Creature> TargetVariable;
    private Vector3 Position;
    public SelectSelfAINode(BlackboardProperty<Creature> targetVariable)
    {
        TargetVariable = targetVariable ?? Creature.AutoAttackTarget;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        context.Creature.Blackboard.Set(TargetVariable, context.Creature);
        return AINodeStatus.SUCCESS;
    }
}
