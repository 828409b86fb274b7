/// <summary>
/// Prevents a Creature from taking action for a configured number of turns.
/// </summary>
public class LockdownAbility : SimpleBattleAbility
{
    int DurationInMs;
    int TurnsToSkip;

    public LockdownAbility(string name, int cooldownInMs, int charges, int turnsToSkip) : base(name, cooldownInMs, charges)
    {
        this.TurnsToSkip = turnsToSkip;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // The target is resolved again only when the passed one is missing or dead.
        if ((target == null || target.IsDead) )
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);

        // With no living target, no animation starts, so no lockdown is applied, but true is
        // returned.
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
        int turnsToSkip = TurnsToSkip;
        // DISABLED is set to 1 until Target.Turn + TurnsToSkip, for example turn 4 + 2 = 6.
        // DISABLED is not in DispelAbility's table.
        Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats().Set(Stat.DISABLED, 1), Target.Turn + turnsToSkip), StatusEffectType.DISABLED, VisualStatusEffectType.LOCKDOWN);
        IsActive = true;
        CompletionDelayInMs = SPEED_300;

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
