/*
 * Stores whatever the selector delegate returns, null included, in a blackboard creature property
 * and always succeeds. When no property is given, the auto-attack target is used.
 */
using UnityEngine;

public class SelectLambdaAINode : TaskAINode
{
    private BlackboardProperty<Creature> TargetVariable;
    private Vector3 Position;
    private TargetSelectionLambda Selector;

    public SelectLambdaAINode(TargetSelectionLambda selector, BlackboardProperty<Creature> targetVariable)
    {
        Selector = selector;
        TargetVariable = (targetVariable == null ? Creature.AutoAttackTarget : targetVariable);
    }

    public override AINodeStatus Tick(AIContext context)
    {
        context.Creature.Blackboard.Set(TargetVariable, Selector(context));
        return AINodeStatus.SUCCESS;
    }
}
