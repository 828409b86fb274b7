/// <summary>
/// Uses the AutoAttack ability on a blackboard creature, the auto-attack target by default.
/// </summary>
public class AutoAttackAINode : TurnBasedAbilityAINode
{
    public AutoAttackAINode(BlackboardProperty<Creature> targetProperty = null) : base("AutoAttack", targetProperty)
    {

    }
}
