/*
 * Fires an instant physical bullet with the LASER secondary type at a target, scaled by the
 * configured multiplier, damage spread and crit. Start turns the originator toward the target and
 * aims at it even when the target is dead. It marks the ability active and animates only for a
 * living target.
 */
using UnityEngine;

public class ChargedShotAbility : SimpleBattleAbility
{
	private float DamageMultiplier;

    	public  ChargedShotAbility(string name, int cooldownInMs, int charges, float damageMultiplier)
	    : base (name, cooldownInMs, charges)
    	{
		DamageMultiplier = damageMultiplier;
	}
		
	/// <summary>
	/// Shared by all instances, and reported in GetRequiredAssetBundles so its assets are listed as
	/// required.
	/// </summary>
	private static ProjectileTemplate Template = ProjectileDatabase.ChargedShot;

    public override bool Start(Creature originator, Battle battle, Creature target)
	{
		if (target == null || target.IsDead)
		{
			target = GetTarget(originator, battle);
	    }
		SetContext(originator, battle, target);
		if (target != null)
		{
			// Only a null check guards the turning and aiming, so a dead target is still faced.
			originator.TurnTo(target.PositionToAimAt);
			originator.AimAt(target.PositionToAimAt, 0);
		}
		if (target != null && !target.IsDead)
		{
            IsActive = true;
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
		Projectile = Battle.SpawnInstantBullet(Originator, Target, DamageType.PHYSICAL, SecondaryDamageType.LASER, 
			Originator.GetAttackPower(DamageType.PHYSICAL), SPEED_1100, 
			DamageMultiplier * Battle.DamageSpread() * Originator.TryCrit(), Template);
        CompletionDelayInMs = SPEED_1500;
        SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
		assetBundles.AddRequiredAssetBundles(Template);
    }
}
