/*
 * Clears the auto-attack target property, or a given creature property, on the blackboard.
 */
using UnityEngine;

public class ForgetTargetAINode : ForgetAINode<Creature>
{
    public ForgetTargetAINode() : base(Creature.AutoAttackTarget)
    {
        
    }
    public ForgetTargetAINode(BlackboardProperty<Creature> property) : base(property)
    {

    }
}
