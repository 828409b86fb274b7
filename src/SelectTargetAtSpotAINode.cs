/*
 * Stores the creature of any faction closest to a fixed position, by default in the auto-attack
 * target property. The two-argument constructor uses the given property as is, with no null
 * fallback.
 */
using UnityEngine;

public class SelectTargetAtSpotAINode : TaskAINode
{
    private BlackboardProperty<Creature> TargetVariable;
    private Vector3 Position;
    public SelectTargetAtSpotAINode(Vector3 position)
    {
        Position = position;
        TargetVariable = Creature.AutoAttackTarget;
    }

    public SelectTargetAtSpotAINode(Vector3 position, BlackboardProperty<Creature> targetVariable)
    {
        Position = position;
        TargetVariable = targetVariable;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        context.Creature.Blackboard.Set(TargetVariable, CreatureSearch.GetClosest(context.Battle.Creatures, Position));
        return AINodeStatus.SUCCESS;
    }
}
