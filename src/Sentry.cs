/*
 * Turret that fires instant bullets at enemies of its faction until its lifetime or ammo runs out.
 * Each tick subtracts the elapsed time and dies when either budget is spent. Once the shot timer
 * allows, it keeps or replaces its target, turns the Top part toward it and fires if the target is
 * in range.
 */
using UnityEngine;

public class Sentry : BattleObject
{
	private const int DELAY_BETWEEN_SHOTS_IN_MS = 2000;
	private const float RANGE = 1000f;

	private Creature Target;
	private float AttackDamage;
	private int RemainingLifetime;
	private int NextAutoAttackTime;
	private int Ammo;
	private Faction Faction;

	private ProjectileTemplate Template;
	private ProjectileTemplate BulletTemplate;

	private Transform TopTransform;
	private Transform ProjectilePointTransform;

	public Sentry(Creature originator, Creature initialTarget, Vector3 position, float attackPerSecond, int ammo,
		int durationInMs, Faction faction, ProjectileTemplate template, ProjectileTemplate bulletTemplate)
	{
		this.Originator = originator;
		this.Target = initialTarget;
		this.Position = position;
		// Per-shot damage for the 2000 ms delay; with attackPerSecond 50 this is 50 * 2000 / 1000
		// = 100, which is then scaled by two DamageSpread factors on firing.
		this.AttackDamage = attackPerSecond * DELAY_BETWEEN_SHOTS_IN_MS / RANGE;
		this.Template = template;
		this.BulletTemplate = bulletTemplate;
		this.Faction = faction;
		this.Ammo = ammo;
		this.RemainingLifetime = durationInMs;
	}

	public override void OnInstantiate(GameObject go)
	{
		this.Go = go;
		this.Go.transform.position = this.Position;
		this.TopTransform = go.transform.FindChild("Top");
		this.ProjectilePointTransform = go.transform.FindChild("Top/ProjectilePoint");
	}

	public override void Tick(Battle battle, int milliseconds)
	{
		if (this.IsDead)
		{
			return;
		}
		this.RemainingLifetime -= milliseconds;
		if (this.RemainingLifetime <= 0 || this.Ammo <= 0)
		{
			this.Die();
			return;
		}
		if (battle.Milliseconds >= this.NextAutoAttackTime)
		{
			// The target is replaced with a random enemy when it is missing, dead or now friendly.
			// The null check below skips firing if no enemy is found.
			if (this.Target == null || this.Target.IsDead || this.Faction.IsFriendlyTo(this.Target.GetFaction()))
			{
				this.Target = CreatureSearch.GetRandom(CreatureSearch.GetEnemies(battle, null, this.Faction));
			}
			if (this.Target != null && !this.Target.IsDead)
			{
				if (TopTransform)
				{
					TopTransform.LookAt(this.Target.Position, Vector3.up);
				}
				if (Vector3.Distance(this.Target.Position, this.Position) < RANGE)
				{
					battle.SpawnInstantBullet(this.Originator, this.GetProjectilePoint(), this.Target, DamageType.PHYSICAL, SecondaryDamageType.BULLET, this.AttackDamage * Battle.DamageSpread() * Battle.DamageSpread(), 0, 1, this.BulletTemplate);
					// The timer advances only when a shot fires, so an out-of-range target is
					// rechecked every tick. Because NextAutoAttackTime starts at zero, the first
					// shot can fire on the first tick.
					this.NextAutoAttackTime = battle.Milliseconds + DELAY_BETWEEN_SHOTS_IN_MS;
					--this.Ammo;
				}
			}
		}
	}

	private Vector3 GetProjectilePoint()
	{
		return ProjectilePointTransform ? ProjectilePointTransform.position : Position + Vector3.up*0.3f;
	}
}
