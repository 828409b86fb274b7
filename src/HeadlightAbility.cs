/// <summary>
/// Blinds the target with a configurable success rate.
/// </summary>
public class HeadlightAbility : SimpleBattleAbility
{
    int DurationInTurns;
    /// <summary>
    /// The value is written to HIT_CHANCE exactly as given, with no negation applied here.
    /// </summary>
    float ChanceToHitModifier;
    /// <summary>
    /// The value is compared against UnityEngine.Random.value, so 0.3 succeeds on about 30% of
    /// casts.
    /// </summary>
    float SuccessRate;

    public HeadlightAbility(string name, int cooldownInMs, int charges, float successRate , float chanceToHitModifier, int durationInTurns) : base(name, cooldownInMs, charges)
    {
        DurationInTurns = durationInTurns;
        SuccessRate = successRate;
        ChanceToHitModifier = chanceToHitModifier;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // The target is resolved again only when the passed one is missing or dead.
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
        return CreatureAnimationState.ATTACK_ABILITY;
    }
 
    protected override void OnFireAnimationEvent()
    {
        // One roll is made per cast. On a miss, nothing is applied and no completion delay is set,
        // but the state still moves to READY.
        if (UnityEngine.Random.value < SuccessRate) {
            // The blind lasts until Target.Turn + DurationInTurns, for example turn 4 + 2 = 6.
            Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats().Set(Stat.HIT_CHANCE, ChanceToHitModifier), Target.Turn + DurationInTurns), StatusEffectType.BLINDED, VisualStatusEffectType.BLINDED);
            CompletionDelayInMs = 1000;
        }

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
