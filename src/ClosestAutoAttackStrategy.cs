/*
 * Every Interval milliseconds of battle time, sets each living hero's auto attack target to the
 * closest living enemy within its attack range, or null when none is, then passes every tick on to
 * the wrapped strategy.
 */
using System.Collections.Generic;

/// <summary>
/// Decorator for another strategy. Will trigger auto attacks for enemies when close.
/// </summary>
public class ClosestAutoAttackStrategy : SimulationStrategyDecorator {

	private int NextCheckTime;
	
	private int Interval;

	public ClosestAutoAttackStrategy(SimulationStrategy parent, int interval = 500) : base(parent) {
		this.Interval = interval;
	}

	public override void Reset() {
		this.NextCheckTime = 0;
		base.Reset();
	}
	
	public override void Tick(Battle battle) {
		if (battle.Milliseconds >= NextCheckTime) {
			List<BattleHero> heroes = battle.Heroes;
			for (int i = 0; i < heroes.Count; i++) {
				BattleHero hero = heroes[i];
				if (hero != null && !hero.IsDead) {
					hero.SetAutoAttackTarget(CreatureSearch.GetClosest(CreatureSearch.GetEnemiesInSphere(battle, hero.GetFaction(), hero.Position, hero.GetAttackRange()), hero.Position));
				}
			}
			// Steps from the last scheduled time, not from battle.Milliseconds, so checks stay on
			// a fixed grid of 0, 500, 1000 with the default.
			NextCheckTime += Interval;
		}
		base.Tick(battle);
	}
	
	public override string ToString() {
		return string.Format("{0} with auto attack on closest enemy each {1}ms", base.ToString(), Interval);
	}
}
