/// <summary>
/// Resets a blackboard property to its type's default, null for reference types, and always
/// succeeds.
/// </summary>
public class ForgetAINode<T> : TaskAINode
{
    private BlackboardProperty<T> TargetVariable;
    public ForgetAINode(BlackboardProperty<T> targetVariable)
    {
        TargetVariable = targetVariable;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        context.Creature.Blackboard.Set(TargetVariable, default(T));
        return AINodeStatus.SUCCESS;
    }
}
