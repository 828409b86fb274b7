/// <summary>
/// Applies BURNING that causes damage over time.
/// </summary>
public class IgniteAbility : SimpleBattleAbility
{
    int DurationInMs;
    float DamageMultiplier;

    public IgniteAbility(string name, int cooldownInMs, int charges, int durationInMs, float damageMultiplier) : base(name, cooldownInMs, charges)
    {
        DurationInMs = durationInMs;
        DamageMultiplier = damageMultiplier;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        if ((target == null || target.IsDead) )
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);

        if (target != null && !target.IsDead)
        {
            SetState((int)AutoAttackAnimationPhase.ANIMATION);
        }
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.IGNITE;
    }
 
    protected override void OnFireAnimationEvent()
    {
        // The total damage, crit × technological power × DamageMultiplier, is spread over
        // DurationInMs as a per-1000 ms rate written as negative HITPOINT_REGENERATION. For
        // example, 1 × 30 × 2 × 1000 / 4000 gives -15.
        Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats()
            .Set(Stat.HITPOINT_REGENERATION, -Originator.TryCrit() * (Originator.GetAttackPower(DamageType.TECHNOLOGICAL) * DamageMultiplier * 1000) / DurationInMs), DurationInMs), StatusEffectType.BURNING, VisualStatusEffectType.IGNITE);
        // The completion delay is set once the burn is applied.
        CompletionDelayInMs = SPEED_300;

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
