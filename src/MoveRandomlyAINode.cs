/*
 * When the creature is idle, starts a move to a random field point. The node always succeeds and
 * never waits for arrival.
 */
using UnityEngine;

public class MoveRandomlyAINode : MovementAINode
{
    public MoveRandomlyAINode()
    {
    }

    public override AINodeStatus Tick(AIContext context)
    {
        if (!GetIsMoving(context))
        {
            MyMoveTo(context.Creature, Battle.GetRandomPointOnField());
        }

        return AINodeStatus.SUCCESS;

    }
}
