/*
 * An electric effect attached to one host creature that shoots a spark at a random other enemy
 * within Radius every 500 ms. When the host dies, the surge spreads: each live enemy within Radius
 * gets a new surge with half the damage per second and the full original duration. This one then
 * dies.
 */
using UnityEngine;

public class Powersurge : BattleObject {
	private const int SPARK_PERIOD_IN_MS = 500;
	
	private Creature Target;
	private float DamagePerSecond;
	private int RemainingDuration;
	private int SparkTime;
	private float Radius;
	/// <summary>
	/// Keeps the original duration for spawned surges while RemainingDuration counts down.
	/// </summary>
	private int Duration;
	private Faction Faction;
	private ProjectileTemplate Template;
	private ProjectileTemplate SparkTemplate;
	
	public Powersurge(Creature target, float radius, float damagePerSecond, int durationInMs, Faction faction, ProjectileTemplate template, ProjectileTemplate sparkTemplate) {
		Target = target;
		Radius = radius;
		DamagePerSecond = damagePerSecond;
		RemainingDuration = durationInMs;
		Duration = durationInMs;
		Position = target.Position;
		SparkTime = 0;
		Faction = faction;
		Template = template;
		SparkTemplate = sparkTemplate;
	}

	public override void OnInstantiate(GameObject go) {
		Go = go;
		Go.transform.position = Position;
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (IsDead) {
			return;
		}
		
		if (Target.IsDead) {
			foreach (var creature in CreatureSearch.GetEnemiesInSphere(battle, Faction, Position, Radius, null)) {
				if (!creature.IsDead) {
					// Damage halves with each jump: 40, then 20, then 10 per second.
					battle.SpawnPowersurge(creature, Radius, DamagePerSecond/2, Duration, Faction, Template, SparkTemplate);
				}
			}
			Die();
			return;
		}
		
		// Follows the host, so sparks and the spread search start from where it stands.
		Position = Target.Position;
		RemainingDuration -= milliseconds;
		
		SparkTime += milliseconds;
		// At most one spark fires per tick; any extra time carries over in SparkTime.
		if (SparkTime >= SPARK_PERIOD_IN_MS) {
			SparkTime -= SPARK_PERIOD_IN_MS;
			Creature hitCreature = CreatureSearch.GetRandom(CreatureSearch.Search(battle.AllCreatures, new ICreatureFilter[] {
				new IsAliveFilter(),
				new EnemyFilter(Faction),
				new InSphereFilter(Position, Radius),
				new ExcludeFilter(Target)
			}));
			if (hitCreature != null) {
				// Spark damage is the per-second rate times 0.5 s; for example, 40 per second
				// gives 20, with random spread. The host is excluded as a target.
				battle.SpawnHomingBullet(null, Position, hitCreature, DamageType.TECHNOLOGICAL, DamagePerSecond * SPARK_PERIOD_IN_MS / 1000, Battle.DamageSpread(), SparkTemplate);
			}
		}
		
		if (RemainingDuration <= 0) {
			Die();
			return;
		}
	}
}
