/*
 * Base for movement nodes, with helpers that turn a destination into a timed move on the creature.
 */
using UnityEngine;

public abstract class MovementAINode : TaskAINode
{
    protected MovementAINode()
    {
    }

    protected void MoveIntoRange(Creature mover, Vector3 position)
    {
        if (mover.Representation.GetIsMoving())
        {
            return;
        }
        // Stand-off distance is attack range minus 0.5, but never below 0.8: range 3 gives 2.5,
        // range 1 gives 0.8.
        float range = Mathf.Max(0.8f, mover.GetAttackRange() - 0.5f);
        float distance = Vector3.Distance(mover.Position, position);
        Vector3 targetPosition;
        if (distance > range)
        {
            int tries = 20;
            // Up to 21 random points on a 225–314 degree arc around the target are tried. If none
            // lies on the field, the point on the line back toward the mover is used.
            do
            {
                targetPosition = position + (Quaternion.Euler(0, Random.Range(225, 315), 0) * Vector3.forward) * range;
                tries--;
            } while (tries >= 0 && !Battle.IsInBattleField(targetPosition));
            if (!Battle.IsInBattleField(targetPosition))
            {
                targetPosition = position + range * (mover.Position - position).normalized;
            }
            MyMoveTo(mover, targetPosition);
        }
    }

    protected int MyMoveTo(Creature mover, Vector3 targetPosition)
    {
        float distance = Vector3.Distance(mover.Position, targetPosition);
        float movementSpeed = mover.GetMovementSpeed();
        if (movementSpeed > 0)
        {
            // Move time in ms is distance divided by speed per second, rounded up: 5 units at
            // speed 2 gives 2500. A zero or negative speed issues no move.
            mover.MoveTo(targetPosition, Mathf.CeilToInt(distance * 1000 / (movementSpeed)));
        }
        return 0;
    }

    protected bool GetIsMoving(AIContext context)
    {
        return context.Creature.Representation.GetIsMoving();
    }

    protected void StopMoving(AIContext context)
    {
        context.Creature.Representation.StopMoving();
    }

}
