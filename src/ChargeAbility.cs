/*
 * Gives a target a fixed 50% speed penalty and an attack multiplier boost, each lasting a
 * configured number of the target's turns. Start resolves a target, stores the context and
 * animates only if the target is alive. The fire animation event then adds both turn-based effects
 * and completes the ability.
 */
using UnityEngine;

public class ChargeAbility : SimpleBattleAbility
{
    private int TurnsForSlow;
	private int TurnsForAttackBoost;
    private float DamageMultiplier;

    public  ChargeAbility(string name, int cooldownInMs, int charges, float damageMultiplier, int turnsForSlow, int turnsForAttackBoost)
	    : base (name, cooldownInMs, charges)
    {
		DamageMultiplier = damageMultiplier;
		TurnsForSlow = turnsForSlow;
		TurnsForAttackBoost = turnsForAttackBoost;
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
	                // Enemy users pick a random member of their own faction rather than the most
	                // wounded one.
	                target = CreatureSearch.GetRandom(CreatureSearch.GetFriends(battle, originator.GetFaction()));
	            }
	        }
        return target;
	}

    public override bool Start(Creature originator, Battle battle, Creature target)
	{
		if (target == null || target.IsDead)
		{
			// A missing or dead target triggers a new search. If none is found, Start still
			// returns true without animating.
			target = GetTarget(originator, battle);
	    }
		SetContext(originator, battle, target);
		if (target != null && !target.IsDead)
		{
	          	SetState(STATE_ANIMATE);
	    }
		return true;
    }
	
	protected override CreatureAnimationState GetTargetAnimationState()
	{
		return CreatureAnimationState.ATTACK_ABILITY;
	}

    
    protected override void OnFireAnimationEvent()
    {
		CompletionDelayInMs = SPEED_500;
		float statBuff = Originator.GetAttackPower(DamageType.TECHNOLOGICAL);
		float damageMultiplier = DamageMultiplier;
        // The expiry is an absolute turn value, Target.Turn + TurnsForSlow. For example, a target
        // on turn 4 with TurnsForSlow 2 gets the value 6.
        Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats().Set(Stat.SPEED_MULTIPLIER, -0.5f), Target.Turn + TurnsForSlow), StatusEffectType.SLOW, VisualStatusEffectType.SLOW);
        // DamageMultiplier is stored as an ATTACK_MULTIPLIER stat value rather than applied to a
        // hit. Its expiry is computed the same way, from TurnsForAttackBoost.
        Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats().Set(Stat.ATTACK_MULTIPLIER, damageMultiplier), Target.Turn + TurnsForAttackBoost), StatusEffectType.DAMAGE_BOOST, VisualStatusEffectType.CHARGE);
        SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
