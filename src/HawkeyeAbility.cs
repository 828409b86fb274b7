/// <summary>
/// Applies Enfeeble (lower defense and resistance) to the global attack target.
/// </summary>
public class HawkeyeAbility : SimpleBattleAbility
{
    int DurationInMs;
    float StatChange;

    public HawkeyeAbility(string name, int cooldownInMs, int charges, float statChange, int durationInMs) : base(name, cooldownInMs, charges)
    {
        DurationInMs = durationInMs;
        this.StatChange = statChange;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // The passed target is ignored, and the battle's global attack target is used instead.
        Creature attackTarget = battle.GetGlobalAttackTarget();

        // The context is bound before the null check, so it is set even when the cast fails.
        SetContext(originator, battle, attackTarget);

        // Only null is checked here; unlike the other abilities, a dead global target is not
        // rejected.
        if (attackTarget != null)
        {
            SetState((int)AutoAttackAnimationPhase.ANIMATION);
            return true;
        }
        return false;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        var damage = Originator.GetStat(Stat.SCIENCE);
        // DEFENSE and RESISTANCE both drop by StatChange for DurationInMs, for example StatChange
        // 10 gives -10 each. ENFEEBLED is not in DispelAbility's table.
        Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats()
            .Set(Stat.DEFENSE, -StatChange).Set(Stat.RESISTANCE, -StatChange), DurationInMs), StatusEffectType.ENFEEBLED);

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
