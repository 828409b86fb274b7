/// <summary>
/// Caps how many times its child may finish over the node's whole life. Each non-ONGOING result,
/// success or failure, uses up one run, and once none remain the node fails.
/// </summary>
public class LimiterAINode : DecoratorAINode
{
    private int CountRemaining;
    public LimiterAINode(AINode child, int maxExecutions) : base(child)
    {
        CountRemaining = maxExecutions;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        if (CountRemaining > 0)
        {
            AINodeStatus result = Child.Execute(context);
            if (result != AINodeStatus.ONGOING)
                CountRemaining--;
            return result;
        }
        else
        {
            return AINodeStatus.FAILURE;
        }
    }
}
