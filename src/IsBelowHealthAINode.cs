/// <summary>
/// Condition that holds when a blackboard creature, self by default, is alive and below a hitpoint
/// fraction.
/// </summary>
public class IsBelowHealthAINode : ConditionAINode
{

    private float Fraction;
    private BlackboardProperty<Creature> TargetCreature;
    public IsBelowHealthAINode(float fraction, BlackboardProperty<Creature> target = null)
    {
        this.Fraction = fraction;
        this.TargetCreature = target ?? Creature.SelfTarget;
    }
    protected override bool IsMet(AIContext context)
    {
        Creature target = context.Creature.Blackboard.Get(TargetCreature);
        if (target == null || target.IsDead)
        {
            return false;
        }
        // The comparison is strict: with 0.3, exactly 30% health fails.
        return target.GetHitpointFraction() < Fraction;
    }

}
