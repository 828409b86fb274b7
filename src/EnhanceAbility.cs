/// <summary>
/// Adds Ignite and Charge effects to a friend creature. Ignite adds 1 point of the configured resource stat, Charge changes the stat selected in config by the multiplier.
/// </summary>
public class EnhanceAbility : SimpleBattleAbility
{
    /// <summary>
    /// Ignite and Charge each keep their own turn count, so the two effects can expire at different
    /// turns.
    /// </summary>
    int TurnsForEnhance;
    int TurnsForBoost;

    float Multiplier;

    Stat ResourceType;
    Stat StatToBoost;

    public EnhanceAbility(string name, int cooldownInMs, int charges, float multiplier, int turnsForEnhance, int turnsForBoost, Stat resourceType, Stat statToBoost) : base(name, cooldownInMs, charges)
    {
        Multiplier = multiplier;
        TurnsForEnhance = turnsForEnhance;
        TurnsForBoost = turnsForBoost;
        this.ResourceType = resourceType;
        this.StatToBoost = statToBoost;
    }

    /// <summary>
    /// On the hero side, the battle's hero target is consumed and cleared, with the most wounded
    /// living hero as fallback. On the enemy side, a random creature of the caster's faction is
    /// picked rather than the most wounded.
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
        if ((target == null || target.IsDead) )
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);

        // With no living target, no animation starts, so neither effect is applied, but true is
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
		// The completion delay is set before either effect is added.
		this.CompletionDelayInMs = SPEED_500;
        // Ignite sets the configured ResourceType stat to 1 until Target.Turn + TurnsForEnhance,
        // for example turn 3 + 2 = 5. Because it is filed as NONE, DispelAbility's table does not
        // remove it.
        Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats()
            .Set(this.ResourceType, 1), Target.Turn + TurnsForEnhance), StatusEffectType.NONE, VisualStatusEffectType.IGNITE);

        // Charge sets StatToBoost to Multiplier until Target.Turn + TurnsForBoost. Because it is
        // filed as DAMAGE_BOOST, DispelAbility removes it from level 1.
        Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats()
            .Set(StatToBoost, Multiplier), Target.Turn + TurnsForBoost), StatusEffectType.DAMAGE_BOOST, VisualStatusEffectType.CHARGE);

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
