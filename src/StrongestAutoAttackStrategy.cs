/// <summary>
/// Strategy decorator that, at a fixed battle-time interval, sets the global attack target to the
/// enemy CreatureSearch.GetBest picks when scored by physical auto-attack damage, then lets the
/// wrapped strategy tick. The next check time steps by the interval from its previous value, so
/// after Reset it checks at 0, 500, 1000 ms by default.
/// </summary>
public class StrongestAutoAttackStrategy : SimulationStrategyDecorator
{
	private int NextCheckTime;
	private int Interval;

	public StrongestAutoAttackStrategy (SimulationStrategy parent, int interval = 500) : base (parent)
	{
		this.Interval = interval;
	}

	public override void Reset ()
	{
		NextCheckTime = 0;
		base.Reset ();
	}

	public override void Tick (Battle battle)
	{
		if (battle.Milliseconds >= NextCheckTime) {
            battle.SetGlobalAttackTarget(CreatureSearch.GetBest(CreatureSearch.GetEnemies(battle), delegate(Creature x)
            {
                return x.GetAutoAttackDamage(DamageType.PHYSICAL);
            }));
			NextCheckTime += Interval;
		}
		base.Tick (battle);
	}

	public override string ToString ()
	{
		return string.Format ("{0} with auto attack on enemy with highest dps each {1} ms", base.ToString (), Interval);
	}
}
