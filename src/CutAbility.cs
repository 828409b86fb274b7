/*
 * Stacks cuts on a target: each use raises the CUTS count by one, stores the whole count in one
 * turn-limited effect, and deals physical damage that grows with the earlier cuts. Start resolves
 * a target and animates only if it is alive. All of this happens when the fire animation event
 * arrives.
 */
using UnityEngine;

public class CutAbility : SimpleBattleAbility
{
    private float DamageMultiplier;
    private float BonusDamageMultiplier;
    private int DurationInTurns;

    public  CutAbility(string name, int cooldownInMs, int charges, float damageMultiplier,
        float bonusDamageMultiplier, int durationInTurns)
	    : base (name, cooldownInMs, charges)
    {
        DamageMultiplier = damageMultiplier;
        BonusDamageMultiplier = bonusDamageMultiplier;
        DurationInTurns = durationInTurns;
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
        // increase cuts
        float originalCuts = Target.GetStat(Stat.CUTS, true) + 1;
        // The old CUT effect is removed, so only the new one, carrying the full count, remains.
        // Its turn limit restarts from the target's current turn.
        Target.RemoveStatusEffectByType(StatusEffectType.CUT);
        Battle.AddStatusEffect(Target, new TurnsStatsStatusEffect(new Stats().Set(Stat.CUTS, originalCuts), Target.Turn + DurationInTurns),
            StatusEffectType.CUT, VisualStatusEffectType.CUT, new StatusEffectRepresentationParameters { integer = Mathf.RoundToInt(originalCuts) });

        // cut enemy
        float bonus = BonusDamageMultiplier;
        // The multiplier is DamageMultiplier + (earlier cuts × bonus). With a base of 1.0, a bonus
        // of 0.25 and 2 earlier cuts, it is 1.0 + 2 × 0.25 = 1.5 before spread and crit, so a
        // first cut deals only the base.
        Target.OnHitByAttack(Originator, DamageType.PHYSICAL, SecondaryDamageType.NONE, Originator.GetAttackPower(DamageType.PHYSICAL),
            (DamageMultiplier + (originalCuts - 1) * bonus) * Battle.DamageSpread() * Originator.TryCrit());
        
        CompletionDelayInMs = SPEED_500;
        SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
