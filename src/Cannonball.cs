/*
 * A ground-level projectile that moves toward a target point at 6.6 units per second. Each enemy
 * within 1 unit of its position is damaged at most once over the flight.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cannonball : BattleObject {
	private const float SPEED = 6.6f;
	
	private Vector3 TargetPosition;
	private DamageType DamageType;
	private float AttackDamage;
	private float DamageMultiplier;
	private Faction Faction;
	/// <summary>
	/// Records the creatures already damaged; only the presence of a key matters, not its value.
	/// </summary>
	private Dictionary<Creature, bool> EnemiesHit;
	public Cannonball(Creature originator, Vector3 position, Vector3 targetPosition, DamageType damageType, float attackDamage, float damageMultiplier, Faction faction) {
		Originator = originator;
		Position = position;
		TargetPosition = targetPosition;
		AttackDamage = attackDamage;
		DamageType = damageType;
		DamageMultiplier = damageMultiplier;
		Faction = faction;
		EnemiesHit = new Dictionary<Creature, bool>();
	}
	
	public override void OnInstantiate(GameObject go) {
		Go = go;
		Go.transform.position = Position;
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (IsDead) {
			return;
		}
		
		Position = Vector3.MoveTowards(Position, TargetPosition, SPEED * milliseconds / 1000);
		if (Go != null) {
			Go.transform.position = Position;
		}
		
		// damage enemies that are near
		foreach (var creature in CreatureSearch.GetEnemiesInSphere(battle, Faction, Position, 1, null)) {
			// don't damage creatures that are already damaged
			if (!EnemiesHit.ContainsKey(creature)) {
				// Each hit gets the stored multiplier times a fresh Battle.DamageSpread() value.
				creature.OnHitByAttack(Originator, DamageType, SecondaryDamageType.NONE, AttackDamage, DamageMultiplier * Battle.DamageSpread());
				EnemiesHit[creature] = true;
			}
		}
		
		// The hits at the final position are applied before this arrival check, so the last step
		// still damages enemies.
		if (Vector3.Distance(Position, TargetPosition) < 0.333f) {
			Die();
		}
	}
}
