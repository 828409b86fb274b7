/*
 * Heals a target by an amount scaled with the originator's technological attack power and shows a
 * convert visual. It then adds either a timed regeneration effect or, when regeneration works out
 * to zero, an animation-only effect. It also drops one red ability resource at the target's
 * position. Start resolves a target, faces it and animates only if the target is alive; the work
 * happens when the fire animation event arrives.
 */
using UnityEngine;

public class ConvertAbility : SimpleBattleAbility
{
    private float HealingPerScience;
    private float RegenerationPerScience;
    private int RegenerationDurationInMs;

    public  ConvertAbility(string name, int cooldownInMs, int charges, float healingPerScience,
        float regenerationPerScience, int regenerationDurationInMs)
	    : base (name, cooldownInMs, charges)
    {
        HealingPerScience = healingPerScience;
        RegenerationPerScience = regenerationPerScience;
        RegenerationDurationInMs = regenerationDurationInMs;
    }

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
	                // Enemy users heal the most wounded creature of their own faction.
	                target = CreatureSearch.GetMostWounded(CreatureSearch.GetFriends(battle, originator.GetFaction()));
	            }
	        }
        return target;
	}

    public override bool Start(Creature originator, Battle battle, Creature target)
	{
		if (target == null || target.IsDead)
		{
			target = GetTarget(originator, battle);
	    }
		SetContext(originator, battle, target);
		if (target != null && !target.IsDead)
		{
	        originator.TurnTo(target.PositionToAimAt);
	        SetState(STATE_ANIMATE);
	    }
		return true;
    }

    
    protected override void OnFireAnimationEvent()
    {
		float statBuff = Originator.GetAttackPower(DamageType.TECHNOLOGICAL);
		// Both amounts scale linearly with attack power. With HealingPerScience 0.5 and power 200,
		// healing is 100 before the damage spread is applied in the Heal call.
		float healing = HealingPerScience * statBuff;
        float regen = RegenerationPerScience * statBuff;


        Target.Heal(healing * Battle.DamageSpread());

        // This effect is only a visual marker, lasting the same SPEED_2000 length as the
        // completion delay set below.
        Battle.AddStatusEffect(Target, new DummyStatusEffect(SPEED_2000), StatusEffectType.NONE, VisualStatusEffectType.CONVERT);
	    // If regeneration is zero, an animation effect is registered under the REGENERATION type
	    // instead of a stat effect with zero regeneration.
	    if (regen != 0)
	    {
	        Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats().Set(Stat.HITPOINT_REGENERATION, regen), RegenerationDurationInMs), StatusEffectType.REGENERATION, VisualStatusEffectType.NONE);
	    }
	    else
	    {
	        Battle.AddStatusEffect(Target, new AnimationStatusEffect(1.0f), StatusEffectType.REGENERATION, VisualStatusEffectType.NONE);
	    }
        // One RED resource is dropped at the target's position on every successful cast, whichever
        // regeneration branch ran.
        Battle.SpawnAbilityResourceDrop(AbilityResource.RED, 1, Target.Position);
	    CompletionDelayInMs = SPEED_2000;
        SetState(STATE_COMPLETE);
    }
	
	protected override CreatureAnimationState GetTargetAnimationState()
	{
		return CreatureAnimationState.ATTACK_ABILITY;
	}

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
