/*
 * A thrown flask that flies along an arc toward a target point at 10 units per second. When it
 * arrives it leaves a chemical field that deals damage over 5 seconds.
 */
using UnityEngine;

public class Chemical : BattleObject {
	private const float SPEED = 10.0f;
    private Vector3 InitialPosition;
	private Vector3 TargetPosition;
	private DamageType DamageType;
	private float AttackDamage;
	private float DamageMultiplier;
	private Faction Faction;
	public Chemical(Creature originator, Vector3 position, Vector3 targetPosition, DamageType damageType, float attackDamage, float damageMultiplier, Faction faction) {
		Originator = originator;
		InitialPosition = position;
		Position = position;
		TargetPosition = targetPosition;
		AttackDamage = attackDamage;
		DamageType = damageType;
		DamageMultiplier = damageMultiplier;
		Faction = faction;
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
        float distance = Vector3.Distance(Position, TargetPosition);

		if (Go != null) {
			float distanceStart = Vector3.Distance(InitialPosition, TargetPosition);
			float normalizedDistance = Mathf.InverseLerp(0, distanceStart, distance);
			// The arc is twice as tall as a Bomb's and peaks at half the start distance; for
			// example, a 6-unit throw peaks 3 units high.
			float height = normalizedDistance * (1-normalizedDistance) * distanceStart * 2;
			Go.transform.position = Position + Vector3.up * height;
		}

		if (distance < 0.1f) {
			Die();
			// The field deals AttackDamage / 5 per second for 5000 ms, so an enemy that stays
			// inside the whole time takes AttackDamage in total before multipliers.
			battle.SpawnChemicalField(Originator, TargetPosition, 1.666f, DamageType, AttackDamage/5, DamageMultiplier, 5000, Faction);
		}
	}
}
