/// <summary>
/// Grants a defense bonus to the most wounded friend for a duration.
/// </summary>
public class DefenseDroneAbility : SimpleBattleAbility
{
    float BonusDefense;
    int DurationInMs;

    public DefenseDroneAbility(string name, int cooldownInMs, int charges, float bonusDefense, int durationInMs) : base(name, cooldownInMs, charges)
    {
        BonusDefense = bonusDefense;
        DurationInMs = durationInMs;
    }

    /// <summary>
    /// On the hero side, the battle's chosen hero target is taken first and then cleared. If there
    /// is none, the most wounded living hero is used. On the enemy side, the most wounded creature
    /// of the originator's faction is used.
    /// </summary>
    protected override Creature GetTarget(Creature originator, Battle battle)
    {
        Creature target = null;
        if (!IsEnemySkill)
        {
            target = battle.GetHeroTarget();
            // Clearing the choice consumes it, so a later ability asking for the hero target does
            // not get the same creature again.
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
				target = CreatureSearch.GetMostWounded(CreatureSearch.GetFriends(battle, originator.GetFaction(), null) );
			}
        }
        return target;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // The target is resolved again only when the passed target is missing or dead; a living
        // passed target is kept.
        if ((target == null || target.IsDead) )
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);

        // With no living target, no state is entered, but Start still returns true.
        if (target != null && !target.IsDead)
        {
            originator.TurnTo(target.Position);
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
        // The bonus lasts DurationInMs of time rather than a number of turns. It is filed as
        // PROTECTION, which DispelAbility removes at level 2 or higher.
        Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats()
            .Set(Stat.DEFENSE, BonusDefense), DurationInMs), StatusEffectType.PROTECTION);
		// The completion delay is set just before the ability returns to READY.
		this.CompletionDelayInMs = SPEED_500;
        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
