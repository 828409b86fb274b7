/*
 * A fast projectile that chases a creature's aim point at 30 units per second and damages it on
 * arrival.
 */
using UnityEngine;

public class HomingBullet : BattleObject {
	private const float SPEED = 30.0f;
	private Creature Target;
	private DamageType DamageType;
	private Vector3 TargetPosition;
	private float AttackDamage;
	private float DamageMultiplier;
	
	public HomingBullet(Creature originator, Vector3 position, Creature target, DamageType damageType, float attackDamage, float damageMultiplier) {
		Originator = originator;
		Position = position;
		Target = target;
		AttackDamage = attackDamage;
		DamageType = damageType;
		DamageMultiplier = damageMultiplier;
	}

	public override void OnInstantiate(GameObject go) {
		Go = go;
		Go.transform.position = Position;
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (IsDead) {
			return;
		}

		// Only a null target ends the flight early; a dead target is still chased.
		if (Target == null) {
			Die();
			return;
		}

		// Re-read every tick, so the bullet follows a moving creature.
		TargetPosition = Target.PositionToAimAt;
        Position = Vector3.MoveTowards(Position, TargetPosition, SPEED * milliseconds / 1000);
		if (Go != null) {
			Go.transform.position = Position;
		}
		
		// Within 0.333 units the bullet dies. Damage lands only if the target is still alive, so a
		// target killed mid-flight simply absorbs the shot.
		if (Vector3.Distance(Position, Target.PositionToAimAt) < 0.333f) {
			Die();
			if (!Target.IsDead) {
				Target.OnHitByAttack(Originator, DamageType, SecondaryDamageType.NONE, AttackDamage, DamageMultiplier);
			}
		}
	}
}
