/// <summary>
/// Runs its child and reports SUCCESS whether the child succeeded, failed or is still ongoing.
/// </summary>
public class SucceederAINode : DecoratorAINode
{
    public SucceederAINode(AINode child) : base(child)
    {
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Child.Execute(context);
        return AINodeStatus.SUCCESS;
    }
}
