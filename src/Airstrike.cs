/*
 * Spawns bombs for a fixed 5 seconds, one every 500 ms, sweeping along x from 0 toward -16 as the
 * time runs out, and then dies. It plays the hit animation event only while the battle is
 * simulating.
 */
using UnityEngine;

public class Airstrike : BattleObject {
	private const int TIME_BETWEEN_BOMBS_IN_MS = 500;
	private const int DURATION_IN_MS = 5000;

	private int NextBomb = 0;
	private int RemainingDuration = DURATION_IN_MS;
	private float AttackDamage = 5000;
	private float DamageMultiplier = 1.0f;
	private Faction Faction;
	private ProjectileTemplate Template;
	private ProjectileTemplate BombTemplate;
	
	public Airstrike(Creature originator, float attackDamagePerBomb, float damageMultiplier, Faction faction, ProjectileTemplate template, ProjectileTemplate bombTemplate) {
		AttackDamage = attackDamagePerBomb;
		DamageMultiplier = damageMultiplier;
		Template = template;
		BombTemplate = bombTemplate;
		Faction = faction;
		Originator = originator;
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (IsDead) {
			return;
		}

		RemainingDuration -= milliseconds;

		NextBomb -= milliseconds;
		// The loop catches up when one tick spans several bomb periods. NextBomb starts at 0, so
		// the first bomb drops on the first tick.
		while (NextBomb <= 0) {
			NextBomb += TIME_BETWEEN_BOMBS_IN_MS;
			// The remaining time maps from 5000..0 to 1..0, so x runs from 0 to -16; for example,
			// 2500 ms left gives x = -8. z is random within ±2.4.
			Vector3 position = new Vector3(
				Mathf.Lerp(-16, 0, Mathf.InverseLerp(0, DURATION_IN_MS, RemainingDuration)), 0, 
				UnityEngine.Random.Range(-0.6f, 0.6f) * 4);

			if (battle.IsSimulating) {
				battle.AnimationEventTrigger("AirstrikeBombHit");
			}
	        battle.SpawnAirstrikeBomb(position, BombTemplate);
		}

		if (RemainingDuration <= 0) {
			Die();
		}
	}
}
