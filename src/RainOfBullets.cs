/*
 * An area effect that, every 200 ms, picks a random point within Radius and drops a homing bullet
 * from 20 units above a random enemy near that point. It runs until its duration ends.
 */
using UnityEngine;

public class RainOfBullets : BattleObject {
	private const int SPARK_PERIOD_IN_MS = 200;

	private float DamagePerSecond;
	private int RemainingDuration;
	private int SparkTime;
	private float Radius;
	private Faction Faction;
	private ProjectileTemplate Template;
	private ProjectileTemplate BulletTemplate;
	
	public RainOfBullets(Vector3 position, float radius, float damagePerSecond, int durationInMs, Faction faction, ProjectileTemplate template, ProjectileTemplate bulletTemplate) {
		Radius = radius;
		DamagePerSecond = damagePerSecond;
		RemainingDuration = durationInMs;
		Position = position;
		SparkTime = 0;
		Faction = faction;
		Template = template;
		BulletTemplate = bulletTemplate;
	}

	public override void OnInstantiate(GameObject go) {
		Go = go;
		Go.transform.localScale = new Vector3(Radius*2, 0.01f, Radius*2);
		Go.transform.position = Position;
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (IsDead) {
			return;
		}
		
		RemainingDuration -= milliseconds;
		
		SparkTime += milliseconds;
		// At most one bullet fires per tick, and any extra time carries over.
		if (SparkTime >= SPARK_PERIOD_IN_MS) {
			SparkTime -= SPARK_PERIOD_IN_MS;
			
			// Rain of bullets
            Vector2 randomOffset = Random.insideUnitCircle * Radius;
            Vector3 randomPosition = Position + new Vector3(randomOffset.x, 0, randomOffset.y);
			// The search radius of 3 is fixed, so enemies up to 3 units outside Radius can be hit.
			// If none is found, that volley is skipped.
			Creature hitCreature = CreatureSearch.GetRandom(CreatureSearch.GetEnemiesInSphere(battle, Faction, randomPosition, 3, null));
			if (hitCreature != null) {
				// Damage per bullet is the per-second rate times 0.2 s; for example, 50 per second
				// gives 10.
				battle.SpawnHomingBullet(null, hitCreature.Position + Vector3.up * 20, hitCreature, DamageType.PHYSICAL, DamagePerSecond * SPARK_PERIOD_IN_MS / 1000, Battle.DamageSpread(), BulletTemplate);
			}
		}
		
		// The expiry check comes after the volley, so the final tick can still fire.
		if (RemainingDuration <= 0) {
			Die();
			return;
		}
	}
}
