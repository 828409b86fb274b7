/// <summary>
/// Checks whether the creature stored under a blackboard property has a given status effect. The
/// property defaults to SelfTarget. A missing or dead creature counts as not having the effect.
/// </summary>
public class HasStatusEffectAINode : ConditionAINode
{
    private BlackboardProperty<Creature> TargetCreature;
    private StatusEffectType EffectType;

    public HasStatusEffectAINode(StatusEffectType effectType, BlackboardProperty<Creature> target = null)
    {
        this.EffectType = effectType;
        this.TargetCreature = target ?? Creature.SelfTarget;
    }

    protected override bool IsMet(AIContext context)
    {
        var target = context.Creature.Blackboard.Get(this.TargetCreature);
        if (target == null || target.IsDead)
            return false;
        return target.HasStatusEffect(EffectType);
    }
}
