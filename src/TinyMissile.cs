/*
 * A missile that flies straight to a fixed point, not to a creature, and explodes there on
 * arrival.
 */
using UnityEngine;

public class TinyMissile : BattleObject
{
	private const float SPEED = 15f;

	private Vector3 InitialPosition;
	private Vector3 TargetPosition;
	private DamageType DamageType;
	private float AttackDamage;
	private float DamageMultiplier;
	private Faction Faction;

	public TinyMissile(Creature originator, Vector3 position, Vector3 targetPosition, DamageType damageType, float attackDamage, float damageMultiplier, Faction faction)
	{
		this.InitialPosition = position;
		this.Position = position;
		this.TargetPosition = targetPosition;
		this.AttackDamage = attackDamage;
		this.DamageType = damageType;
		this.DamageMultiplier = damageMultiplier;
		this.Faction = faction;
		this.Originator = originator;
	}

	public override void OnInstantiate(GameObject go)
	{
		this.Go = go;
		this.Go.transform.position = this.Position;
	}

	public override void Tick(Battle battle, int milliseconds)
	{
		if (this.IsDead)
		{
			return;
		}
		// The missile moves 15 * ms / 1000 units per tick, for example 0.75 for a 50 ms tick.
		// MoveTowards stops at the target instead of overshooting, so the distance can reach zero.
		Position = Vector3.MoveTowards(this.Position, TargetPosition, SPEED*milliseconds/1000f);
		float distance = Vector3.Distance(this.Position, TargetPosition);
		if (Go)
		{
			this.Go.transform.position = this.Position;
			this.Go.transform.LookAt(TargetPosition, Vector3.up);
		}
		// Arrival counts within 0.1. The missile dies first and then spawns the explosion at
		// TargetPosition with its stored damage and faction.
		if (distance < 0.1f)
		{
			this.Die();
            battle.SpawnExplosion(Originator, this.TargetPosition, 1.666f, DamageType, AttackDamage, DamageMultiplier, 500, this.Faction, ProjectileDatabase.Explosion);
		}
	}
}
