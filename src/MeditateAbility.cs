/// <summary>
/// The ability works only on the caster: Start replaces whatever target is passed with the
/// originator and starts the animation. On the fire event, it adds a PEACE stat of PowerOfPeace
/// until the caster's turn plus DurationInTurns, then heals the caster by technological attack
/// power times HealingPerScience. Start returns true even when the caster is dead and no animation
/// begins.
/// </summary>
public class MeditateAbility : SimpleBattleAbility
{

    int DurationInTurns;
    float PowerOfPeace;
    float HealingPerScience;

    public MeditateAbility(string name, int cooldownInMs, int charges, float healingPerScience, int durationInTurns,  float powerOfPeace) : base(name, cooldownInMs, charges)
    {
        DurationInTurns = durationInTurns;
        PowerOfPeace = powerOfPeace;
        HealingPerScience = healingPerScience;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        target = originator;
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
        var damage = Originator.GetAttackPower(DamageType.TECHNOLOGICAL);
        var hpRatio = Target.GetHitpointFraction();
        // The PEACE effect is filed as PROTECTION, so DispelAbility removes it from level 2.
        Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats()
            .Set(Stat.PEACE, PowerOfPeace), Target.Turn + DurationInTurns), StatusEffectType.PROTECTION);
             // The heal has no spread or crit, for example power 30 × 0.5 heals 15.
             Target.Heal(damage *  HealingPerScience);
        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
