/*
 * A delayed melee hit that deals its damage to the target once the wind-up delay passes, unless
 * the attacker died first.
 */
using UnityEngine;

public class MeleeAttack : BattleObject {
	private Creature Target;
	private DamageType DamageType;
	private float AttackDamage;
	private int DelayInMs;
	private float DamageMultiplier;
	
	public MeleeAttack(Creature originator, Creature target, DamageType damageType, float attackDamage, int delayInMs, float damageMultiplier) {
		Originator = originator;
		Target = target;
		AttackDamage = attackDamage;
		DamageType = damageType;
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
		
		// The delay counts down by tick length, and a long tick can overshoot. The hit still fires
		// only once, because Die sets IsDead.
		DelayInMs -= milliseconds;
		
		if (DelayInMs <= 0) {
			Die();
			if (!Target.IsDead) {
				Target.OnHitByAttack(Originator, DamageType, SecondaryDamageType.NONE, AttackDamage, DamageMultiplier);
			}
		}
	}
}
