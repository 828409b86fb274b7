/// <summary>
/// Adds a speed bonus to a creature.
/// </summary>
public class HasteAbility : SimpleBattleAbility
{
    int DurationInMs;

    /// <summary>
    /// The value is written as the SPEED_MULTIPLIER stat for DurationInMs of time.
    /// </summary>
    float SpeedBonusFraction;

    /// <summary>
    /// The duration argument is stored as milliseconds.
    /// </summary>
    public HasteAbility(string name, int cooldownInMs, int charges, float speedBonusFraction, int duration) : base(name, cooldownInMs, charges)
    {
        DurationInMs = duration;
        this.SpeedBonusFraction = speedBonusFraction;
    }

    /// <summary>
    /// On the hero side, the battle's hero target is consumed and cleared, with the most wounded
    /// living hero as fallback. On the enemy side, a random creature of the caster's faction is
    /// chosen.
    /// </summary>
    protected override Creature GetTarget(Creature originator, Battle battle)
    {
        Creature target = null;
        if (!IsEnemySkill)
        {
            target = battle.GetHeroTarget();
            battle.SetHeroTarget(null);
        }
        if (target == null)
        {
            if (!IsEnemySkill)
            {
                target = CreatureSearch.GetMostWounded(CreatureSearch.GetLivingHeroes(battle));
            }
            else
            {
                target = CreatureSearch.GetRandom(CreatureSearch.GetFriends(battle, originator.GetFaction(), null));
            }
        }
        return target;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // The target is resolved again only when the passed one is missing or dead.
        if ((target == null || target.IsDead))
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);

        // With no living target, no animation starts and no haste is applied, but true is
        // returned.
        if (target != null && !target.IsDead)
        {
            SetState((int)AutoAttackAnimationPhase.ANIMATION);
        }

        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.HASTE;
    }

    protected override void OnFireAnimationEvent()
    {
        // IsActive and the completion delay are set when the effect fires, not in Start.
        IsActive = true;
        CompletionDelayInMs = SPEED_500;
        var damage = Originator.GetAttackPower(DamageType.TECHNOLOGICAL);
        // The effect is filed as HASTE, which DispelAbility removes only at level 3 or higher.
        Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats()
            .Set(Stat.SPEED_MULTIPLIER, this.SpeedBonusFraction), DurationInMs), StatusEffectType.HASTE, VisualStatusEffectType.HASTE);
        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
