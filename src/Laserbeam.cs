/*
 * A delayed laser hit. Once the delay passes, it deals half the attack damage directly and puts a
 * burning effect on the target. It is cancelled if the shooter dies first.
 */
using UnityEngine;

public class Laserbeam : BattleObject {
	private Creature Target;
	private DamageType DamageType;
	private float AttackDamage;
	private int DelayInMs;
	private float DamageMultiplier;
	
	public Laserbeam(Creature originator, Creature target, DamageType damageType, float attackDamage, int delayInMs, float damageMultiplier) {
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
		
		DelayInMs -= milliseconds;
		
		if (DelayInMs <= 0) {
			Die();
			if (!Target.IsDead) {
                // Only half of AttackDamage is dealt here; for example, 100 gives 50.
                Target.OnHitByAttack(Originator, DamageType, SecondaryDamageType.LASER, AttackDamage/2, DamageMultiplier);
				// Burn strength is a quarter of AttackDamage, raised by the shooter's
				// LASER_BURN_BONUS, and it ends 2000 ms from now. For example, 100 damage with a
				// 0.5 bonus gives 37.5.
				battle.AddStatusEffect(Target, new BurningStatusEffect(AttackDamage/4 * (1 + Originator.GetStat(Stat.LASER_BURN_BONUS)), battle.Milliseconds + 2000), StatusEffectType.BURNING, VisualStatusEffectType.BURNING);
			}
		}
	}
}
