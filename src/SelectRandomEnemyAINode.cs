/*
 * Picks a random enemy of the creature's faction and stores it in a blackboard property, the
 * auto-attack target by default. It succeeds whatever was stored, so later nodes must check for a
 * target.
 */
using UnityEngine;

public class SelectRandomEnemyAINode : TaskAINode
{
    private BlackboardProperty<Creature> TargetVariable;
    private Vector3 Position;
    public SelectRandomEnemyAINode(BlackboardProperty<Creature> targetVariable = null)
    {
        TargetVariable = targetVariable ?? Creature.AutoAttackTarget;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        context.Creature.Blackboard.Set(TargetVariable, CreatureSearch.GetRandom(CreatureSearch.GetEnemies(context.Battle, context.Creature,context.Creature.GetFaction())));
        return AINodeStatus.SUCCESS;
    }
}
