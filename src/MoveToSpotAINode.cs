/*
 * Walks the creature to a fixed point and reports ONGOING until it is within MinDistance, then
 * stops it and succeeds.
 */
using UnityEngine;

public class MoveToSpotAINode : MovementAINode
{
    private Vector3 TargetLocation;
    private float MinDistance;
    public MoveToSpotAINode(float x, float y, float z, float minDistance = 1f)
    {
        TargetLocation = new Vector3(x, y, z);
        MinDistance = minDistance;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        float distance = Vector3.Distance(context.Creature.Position, TargetLocation);
        if (distance <= MinDistance)
        {
            StopMoving(context);
            return AINodeStatus.SUCCESS;
        }
        if (!GetIsMoving(context))
        {
            // A move is only issued while the creature is idle, so a move already under way is not
            // restarted each tick.
            MyMoveTo(context.Creature, TargetLocation);
        }
        return AINodeStatus.ONGOING;

    }
}
