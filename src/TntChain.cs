/*
 * Drops NUMBER_OF_BOMBS bombs along the line from start to end, one every 200 ms, and then dies.
 */
using UnityEngine;

public class TntChain : BattleObject
{
	private const int NUMBER_OF_BOMBS = 10;
	private const int TIME_BETWEEN_BOMBS_IN_MS = 200;

	private Vector3 StartPosition;
	private Vector3 EndPosition;
	private float AttackDamage = 5000;
	private float DamageMultiplier = 1f;

	private int BombsDropped;
	private int NextBombTime;
	private Faction Faction;
	private ProjectileTemplate ChainTemplate;
	private ProjectileTemplate TntTemplate;
    
	public TntChain(Creature originator, Vector3 startPosition, Vector3 endPosition, float attackDamagePerBomb, float damageMultiplier, Faction faction, ProjectileTemplate chainTemplate, ProjectileTemplate tntTemplate)
	{
		this.Originator = originator;
		this.StartPosition = startPosition;
		this.EndPosition = endPosition;
		this.AttackDamage = attackDamagePerBomb;
		this.DamageMultiplier = damageMultiplier;
		this.Faction = faction;
		this.ChainTemplate = chainTemplate;
		this.TntTemplate = tntTemplate;
	}

	public override void Tick(Battle battle, int milliseconds)
	{
		if (IsDead)
		{
			return;
		}
		// NextBombTime starts at zero, so the first bomb drops on the first tick. A long tick
		// drops several bombs in the loop.
		NextBombTime -= milliseconds;
		while (NextBombTime <= 0)
		{
			NextBombTime += TIME_BETWEEN_BOMBS_IN_MS;
			// InverseLerp maps bomb counts 0 to 9 onto 0 to 1, so the first bomb lands at the
			// start and the last at the end; bomb 3 lands at 3/9 of the way.
			Vector3 bombPosition = Vector3.Lerp(StartPosition, EndPosition, Mathf.InverseLerp(0, NUMBER_OF_BOMBS - 1, BombsDropped));
			battle.SpawnBomb(Originator, bombPosition + Vector3.up*1, bombPosition, DamageType.PHYSICAL, AttackDamage, DamageMultiplier, Faction, TntTemplate, ProjectileDatabase.Explosion);
			BombsDropped++;
			// Returning here stops the loop, so no bomb drops past the tenth even in a long tick.
			if (BombsDropped >= NUMBER_OF_BOMBS)
			{
				Die();
				return;
			}
		}
	}
}
