/*
 * Succeeds when the creature faces its auto-attack target to within 10 degrees, and fails when
 * there is no target. When off-angle and moving, the check fails. When off-angle and standing
 * still, it calls TurnTo and succeeds in the same tick.
 */
using UnityEngine;

public class IsAimingTowardsTargetAINode : ConditionAINode
{
    private const float MAX_ANGLE = 10;

    public IsAimingTowardsTargetAINode()
    {
    }

    protected override bool IsMet(AIContext context)
    {
        Creature self = context.Creature;
        if (!self.HasAutoAttackTarget())
        {
            return false;
        }
        Creature target = self.GetAutoAttackTarget();
        // Equal positions skip the angle test and succeed, which keeps LookRotation off a zero
        // vector.
        if (target.Position != self.Position)
        {
            float angle = Quaternion.Angle(self.Representation.GetOrientation(), Quaternion.LookRotation(target.Position - self.Position));
            if (angle < MAX_ANGLE)
            {
                return true;
            }
            if (self.Representation.GetIsMoving())
            {
                return false;
            }
            self.TurnTo(target.Position);
        }
        return true;
    }
}
