/*
 * A delayed hit with no travel: after DelayInMs of ticks it damages the target once with the given
 * secondary damage type. It is cancelled if the target is null or the attacker has died by then.
 */
using UnityEngine;

public class InstantBullet : BattleObject {
	private Creature Target;
	private DamageType DamageType;
	private SecondaryDamageType SecondaryDamageType;
	private float AttackDamage;
	private int DelayInMs;
	private float DamageMultiplier;
	
	public InstantBullet(Creature originator, Creature target, DamageType damageType, SecondaryDamageType secondaryDamageType, float attackDamage, int delayInMs, float damageMultiplier) {
		Originator = originator;
		Target = target;
		AttackDamage = attackDamage;
		DamageType = damageType;
		SecondaryDamageType = secondaryDamageType;
		DelayInMs = delayInMs;
		DamageMultiplier = damageMultiplier;
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (IsDead) {
			return;
		}

		if (Target == null || Originator.IsDead) {
			Die();
			return;
		}
		
		DelayInMs -= milliseconds;
		
		if (DelayInMs <= 0) {
			// Go is cleared before Die, so Die destroys no GameObject.
			Go = null;
			Die();
			if (!Target.IsDead) {
				Target.OnHitByAttack(Originator, DamageType, SecondaryDamageType, AttackDamage, DamageMultiplier);
			}
		}
	}
}
