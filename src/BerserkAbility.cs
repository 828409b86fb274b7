/*
 * Gives a target a timed berserk chance plus an attack multiplier boost. Start resolves a target,
 * stores the context and enters the animate state only when the target is alive. When the fire
 * animation event arrives, two timed stat effects are added to the target and the ability moves to
 * its complete state.
 */
using UnityEngine;

public class BerserkAbility : SimpleBattleAbility
{

    private int DurationInMs;
    private float BerserkChance;
    private float ATKIncrease;

        public BerserkAbility(string name, int cooldownInMs, int charges, float berserkChance, float atkIncrease, int duration)
	    : base (name, cooldownInMs, charges)
    {
            DurationInMs = duration;
            BerserkChance = berserkChance;
            ATKIncrease = atkIncrease;
    }

    /// <summary>
    /// On the hero side, the stored hero target is taken and then cleared, so it is used only once;
    /// the fallback is the most wounded living hero. Enemies ignore the stored target and use the
    /// originator's auto-attack target.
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
	                target = originator.GetAutoAttackTarget();
	            }
	        }
        return target;
	}

    public override bool Start(Creature originator, Battle battle, Creature target)
	{
		if (target == null || target.IsDead)
		{
			// A missing or dead target triggers a fresh search. If that also fails, no state
			// change happens but Start still returns true.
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
		return CreatureAnimationState.AUTO_ATTACK;
	}

    
    protected override void OnFireAnimationEvent()
    {
		// IsActive becomes true only once the effect actually fires, not at Start.
		IsActive = true;	
        CompletionDelayInMs = SPEED_500;
		float stat = Originator.GetAttackPower(DamageType.TECHNOLOGICAL);
        // Both effects receive the same DurationInMs, so the berserk chance and the attack boost
        // are given equal lengths.
        Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats().Set(Stat.BERSERK, BerserkChance), DurationInMs),
            StatusEffectType.BERSERK, VisualStatusEffectType.CHARGE);
        Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats().Set(Stat.ATTACK_MULTIPLIER, ATKIncrease), DurationInMs));
        SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
