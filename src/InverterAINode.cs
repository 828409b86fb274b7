/// <summary>
/// Swaps its child's SUCCESS and FAILURE. ONGOING passes through, and any other finished status
/// becomes SUCCESS.
/// </summary>
public class InverterAINode : DecoratorAINode
{
    public InverterAINode(AINode child) : base(child)
    {
    }

    public override AINodeStatus Tick(AIContext context)
    {
        AINodeStatus result = Child.Execute(context);
        if (result!= AINodeStatus.ONGOING)
        {
            result = result == AINodeStatus.SUCCESS ? AINodeStatus.FAILURE : AINodeStatus.SUCCESS;
        }
        return result;
    }
}
