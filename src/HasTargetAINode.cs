/// <summary>
/// Succeeds when a blackboard property holds a living creature; the property is AutoAttackTarget
/// unless another is passed. A null property, an empty slot or a dead creature fails.
/// </summary>
public class HasTargetAINode : ConditionAINode
{
    private BlackboardProperty<Creature> Property;

    public HasTargetAINode()
    {
        Property = Creature.AutoAttackTarget;
    }

    public HasTargetAINode(BlackboardProperty<Creature> property)
    {
        Property = property;
    }

    protected override bool IsMet(AIContext context)
    {
        if (Property == null) return false;
        Creature target = context.Creature.Blackboard.Get(Property);
        return target != null && !target.IsDead;
    }
}
