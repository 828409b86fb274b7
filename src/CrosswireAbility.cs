/// <summary>
/// Crosses the target's wires: it is charmed (turned against its own side) for the duration.
/// </summary>
public class CrosswireAbility : SimpleBattleAbility
{
    /// <summary>
    /// Charm length in battle milliseconds, counted from the moment the effect is applied.
    /// </summary>
    int DurationInMs;

    public CrosswireAbility(string name, int cooldownInMs, int charges, int durationInMs, float statChange) : base(name, cooldownInMs, charges)
    {
        DurationInMs = durationInMs;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // A missing or dead target is swapped for GetTarget's pick. Start returns true even when
        // none is found and no animation starts.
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
        // The end time is absolute battle time, e.g. 12000 ms now plus a 5000 ms duration ends the
        // charm at 17000.
        Battle.AddStatusEffect(Target, new CharmStatusEffect(Battle.Milliseconds + DurationInMs), StatusEffectType.CHARMED, VisualStatusEffectType.CHARMED);
        CompletionDelayInMs = SPEED_500;

        // Going back to READY after the fire event closes this use.
        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
