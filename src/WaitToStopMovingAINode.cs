/// <summary>
/// Reports ONGOING while the creature is moving and SUCCESS once it has stopped.
/// </summary>
public class WaitToStopMovingAINode : MovementAINode
{
    public WaitToStopMovingAINode()
    {
    }

    public override AINodeStatus Tick(AIContext context)
    {
        if (!GetIsMoving(context))
        {
            return AINodeStatus.SUCCESS;
        }
        return AINodeStatus.ONGOING;
    }
}
