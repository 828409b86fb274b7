/*
 * A ground area that damages every enemy within Radius on each tick, in proportion to the tick
 * length, until its duration runs out.
 */
using UnityEngine;

public class ChemicalField : BattleObject {
	private float DamagePerSecond;
	private int RemainingDuration;
	private float Radius;
	private DamageType DamageType;
	private float DamageMultiplier;
	private Faction Faction;

	public ChemicalField(Creature originator, Vector3 position, float radius, DamageType damageType, float damagePerSecond, float damageMultiplier, int durationInMs, Faction faction) {
		Originator = originator;
		Position = position;
		Radius = radius;
		DamageType = damageType;
		DamagePerSecond= damagePerSecond;
		DamageMultiplier= damageMultiplier;
		RemainingDuration = durationInMs;
		Faction = faction;
	}

	public override void OnInstantiate(GameObject go) {
		Go = go;
		Go.transform.position = Position;
		// The visual width is 2.4 times the radius, wider than the 2 × radius damage area. The
		// random spin only affects the look.
		Go.transform.localScale = new Vector3(Radius*2.4f, 0.01f, Radius*2.4f);
		Go.transform.Rotate(Vector3.up, Random.value*360);
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (IsDead) {
			return;
		}

		RemainingDuration -= milliseconds;

		// Die does not return here, so the tick that ends the field still applies its damage.
		if (RemainingDuration <= 0) {
			Die();
		}

		foreach (var creature in CreatureSearch.GetEnemiesInSphere(battle, Faction, Position, Radius, null)) {
			// Damage scales with tick length; for example, 20 per second over a 50 ms tick gives
			// 1, with a fresh spread on each hit.
			creature.OnHitByAttack(Originator, DamageType, SecondaryDamageType.NONE, DamagePerSecond*milliseconds/1000, DamageMultiplier * Battle.DamageSpread());
		}
	}
}
