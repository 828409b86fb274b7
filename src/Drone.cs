/*
 * A flying helper that follows the closest enemy, hovers near it and fires homing bullets at a
 * fixed rate. It lives up to 15 seconds or 20 shots, whichever runs out first, and picks a new
 * target whenever the current one is gone or dead.
 */
using System.Collections.Generic;
using UnityEngine;

public class Drone : BattleObject {
	private const float RANGE = 2.666f;
	private const float SPEED = 0.666f;
	private const float FLY_HEIGHT = 2.0f;
	private const int DELAY_BETWEEN_SHOTS_IN_MS = 500;
	private const int LIFESPAN_IN_MS = 15000;
	private const int AMMO = 20;
	
	private Creature Target;
	private float AttackDamage;
	private int NextAutoAttackTime;
	
	private int RemainingLifetime = LIFESPAN_IN_MS;
	private int Ammo = AMMO;
	private ProjectileTemplate Template;
	private ProjectileTemplate BulletTemplate;
	
	public Drone(Vector3 position, float attackPerSecond, ProjectileTemplate template, ProjectileTemplate bulletTemplate) {
		Position = position;
		// Converts the per-second rate to damage per shot; for example, 40 per second with 500 ms
		// between shots gives 20 per bullet.
		AttackDamage = attackPerSecond * DELAY_BETWEEN_SHOTS_IN_MS / 1000;
		Template = template;
		BulletTemplate = bulletTemplate;
	}
	
	public override void OnInstantiate(GameObject go) {
		Go = go;
		Go.transform.position = Position;
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (IsDead) {
			return;
		}
		
		// Reduce lifespan
		RemainingLifetime -= milliseconds;
		if (RemainingLifetime <= 0 || Ammo <= 0) {
			Die();
			return;
		}
		
		// Acquire target if the target is gone
		if (Target == null || Target.IsDead) {
			// Searches from the drone's own position.
			Target = CreatureSearch.GetClosestEnemy(battle, Position, (List<Creature>)null);
		}
		
		// No target = no activity
		if (Target == null || Target.IsDead) {
			return;
		}
		
		// The horizontal vector from the target to the drone; y is zeroed so the range check
		// ignores flight height.
		Vector3 targetPosition = Position - Target.Position;
		targetPosition.y = 0;
		// The hover point lies RANGE * SPEED (about 1.78 units) from the target on the drone's
		// side, FLY_HEIGHT up. That is inside RANGE, so the drone can fire once it gets there.
		Vector3 desiredPosition = Target.Position + targetPosition.normalized * RANGE * SPEED + Vector3.up * FLY_HEIGHT;
		
		float distanceToTarget = targetPosition.magnitude;
		
		Position = Vector3.MoveTowards(Position, desiredPosition, SPEED * milliseconds / 1000);
		// NextAutoAttackTime starts at 0, so the first shot fires as soon as the target is in
		// range. Timing uses the battle clock.
		if (distanceToTarget < RANGE && battle.Milliseconds >= NextAutoAttackTime) {
			// The bullet is spawned with a null originator.
			battle.SpawnHomingBullet(null, Position, Target, DamageType.PHYSICAL, AttackDamage, 1.0f, BulletTemplate);
			NextAutoAttackTime = battle.Milliseconds + DELAY_BETWEEN_SHOTS_IN_MS;
			Ammo--;
		}
		
		if (Go != null) {
			Go.transform.position = Position;
			Go.transform.LookAt (Target.Position);
		}
	}
}
