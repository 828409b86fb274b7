/*
 * An area hit applied once, on its first tick, to every enemy within Radius. After that it only
 * lingers until its duration runs out.
 */
using UnityEngine;

public class Explosion : BattleObject {
	private float Damage;
	private int RemainingDuration;
	private float Radius;
	private DamageType DamageType;
	private float DamageMultiplier;
	private Faction Faction;
	private bool FirstTick = true;

	public Explosion(Creature originator, Vector3 position, float radius, DamageType damageType, float damage, float damageMultiplier, int durationInMs, Faction faction) {
		Originator = originator;
		Position = position;
		Radius = radius;
		DamageType = damageType;
		Damage = damage;
		DamageMultiplier= damageMultiplier;
		RemainingDuration = durationInMs;
		Faction = faction;
	}

	public override void OnInstantiate(GameObject go) {
		Go = go;
		Go.transform.position = Position;
		Go.transform.localScale = Vector3.one * Radius * 2;
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (IsDead) {
			return;
		}
		
		if (FirstTick) {
			// A zero damage or zero multiplier skips the search, but the explosion still lasts its
			// full duration.
			if (Damage > 0 && DamageMultiplier > 0) {
				var creatures = CreatureSearch.GetEnemiesInSphere(battle, Faction, Position, Radius, null);
				for (int index = creatures.Count - 1; index >= 0; --index) {
					// Each enemy is hit once with the EXPLOSIVE secondary type and the given
					// multiplier, with no random spread.
					creatures[index].OnHitByAttack(Originator, DamageType, SecondaryDamageType.EXPLOSIVE, Damage, DamageMultiplier);
				}
			}
			// Cleared after the first pass, so later ticks never deal damage again.
			FirstTick = false;
		}

		RemainingDuration -= milliseconds;

		if (RemainingDuration <= 0) {
			Die();
		}
	}
}
