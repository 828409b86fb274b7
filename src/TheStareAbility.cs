/// <summary>
/// Stares the target down: it is disabled for the configured number of turns.
/// </summary>
public class TheStareAbility : SimpleBattleAbility
{
    /// <summary>
    /// Added to the target's current Turn to give the effect's turn value.
    /// </summary>
    int TurnsToSkip;
    /// <summary>
    /// Placed in the DISABLED stat of the effect's Stats.
    /// </summary>
    int DisabledLevel;

    public TheStareAbility(string name, int cooldownInMs, int charges, int turnsToSkip, int disabledLevel) : base(name, cooldownInMs, charges)
    {
        TurnsToSkip = turnsToSkip;
        DisabledLevel = disabledLevel;
    }

    /// <summary>
    /// A null or dead target is replaced by GetTarget's pick, and the animation phase starts only
    /// for a living one; true is returned either way.
    /// </summary>
    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        if (target == null || target.IsDead)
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
        // For example, a target on turn 7 with TurnsToSkip 2 gives a turn value of 9.
        Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats().Set(Stat.DISABLED, DisabledLevel), Target.Turn + TurnsToSkip), StatusEffectType.DISABLED, VisualStatusEffectType.DISABLED);
        CompletionDelayInMs = SPEED_500;

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
