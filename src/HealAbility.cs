/// <summary>
/// Heals a hit point for each point of science multiplied by configurable value. Also adds regeneration for a configurable duration. Regeneration only applied if it's not 0.
/// </summary>
public class HealAbility : SimpleBattleAbility
{
    float HealingPerScience;
    float RegenerationPerScience;
    int DurationInMs;
    /// <summary>
    /// The field shares its enum type's name. C# resolves VisualStatusEffectType.X in PlaySound's
    /// case labels to the enum member, while bare uses read this field.
    /// </summary>
    VisualStatusEffectType VisualStatusEffectType;
    /// <summary>
    /// The animation is configurable per instance and returned by GetTargetAnimationState.
    /// </summary>
    CreatureAnimationState AnimationState;

    public HealAbility(string name, int cooldownInMs, int charges, float healingPerScience, float regenerationPerScience, int duration, VisualStatusEffectType visualStatusEffectType, CreatureAnimationState animationState) : base(name, cooldownInMs, charges)
	{
		HealingPerScience = healingPerScience;
        RegenerationPerScience = regenerationPerScience;
	    DurationInMs = duration;
         VisualStatusEffectType = visualStatusEffectType;
         AnimationState = animationState;
	}

    /// <summary>
    /// On the hero side, the battle's hero target is used without clearing it, unlike DefenseDrone,
    /// Enhance and Haste, and the most wounded living hero is the fallback. On the enemy side, the
    /// most wounded creature of the caster's faction is chosen.
    /// </summary>
    protected override Creature GetTarget(Creature originator, Battle battle)
    {
        Creature target = null;
        if (!IsEnemySkill)
        {
            target = battle.GetHeroTarget();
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
        // The target is resolved again only when the passed one is missing or dead.
        if ((target == null || target.IsDead) )
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);

        // With no living target, no animation starts, so no heal or effect happens, but true is
        // returned.
        if (target != null && !target.IsDead)
        {
            SetState((int)AutoAttackAnimationPhase.ANIMATION);
        }
		return true;
	}

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return AnimationState;
    }

    protected override void OnFireAnimationEvent()
    {
        CompletionDelayInMs = 1000;
        // Both amounts scale with technological attack power. For example, power 40 with
        // HealingPerScience 1.5 and RegenerationPerScience 0.1 gives a heal of 60 before spread
        // and a regeneration of 4.
        float science = Originator.GetAttackPower(DamageType.TECHNOLOGICAL);
        float hpHealed = HealingPerScience * science;
		float regen = RegenerationPerScience * science;

		// Only the direct heal is multiplied by Battle.DamageSpread; the regeneration value is
		// not.
		Target.Heal(hpHealed * Battle.DamageSpread());
        PlaySound();
        // The check is for exact zero, which happens when RegenerationPerScience or the power is
        // 0. In that case an AnimationStatusEffect of the same duration and type is added, so the
        // visual still appears without any stat change.
        if (regen != 0)
		{
	        Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats()
	            .Set(Stat.HITPOINT_REGENERATION, regen), DurationInMs), StatusEffectType.REGENERATION, VisualStatusEffectType);
		}
		else
		{
			Battle.AddStatusEffect(Target, new AnimationStatusEffect(DurationInMs), StatusEffectType.REGENERATION, VisualStatusEffectType);
		}

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }

    /// <summary>
    /// Only MEDICINAL_HERBS and REPAIR have a sound. Any other visual type plays nothing, and the
    /// sound plays at the caster's position.
    /// </summary>
    void PlaySound()
    {
        switch (this.VisualStatusEffectType)
        {
            case VisualStatusEffectType.MEDICINAL_HERBS:
                SoundManager.Instance.PlaySound("assets://sounds-abilities/Herb1", Originator.Position);
                break;
            case VisualStatusEffectType.REPAIR:
                SoundManager.Instance.PlaySound("assets://sounds-abilities/Hydraulic End", Originator.Position);
                break;
        }
    }
}
