/// <summary>
/// Decorator for another strategy. Will trigger auto attacks for the most wounded enemy.
/// </summary>
public class MostWoundedAutoAttackStrategy : SimulationStrategyDecorator {

	private int NextCheckTime;
	private int Interval = 500;

	public MostWoundedAutoAttackStrategy(SimulationStrategy parent, int interval = 500) : base(parent) {
		this.Interval = interval;
	}

	public override void Reset() {
		this.NextCheckTime = 0;
		base.Reset();
	}
	
	public override void Tick(Battle battle) {
		if (battle.Milliseconds >= NextCheckTime) {
			// Sets the shared target to the living enemy, seen from the heroes' side, with the
			// lowest hitpoint fraction. When no enemies are left, the target becomes null.
			battle.SetGlobalAttackTarget(CreatureSearch.GetMostWounded(CreatureSearch.GetEnemies(battle)));
			// Advances from the previous schedule, not from the current time.
			NextCheckTime += Interval;
		}
		base.Tick(battle);
	}
	
	public override string ToString() {
		return string.Format("{0} with auto attack on most wounded enemy each {1}ms", base.ToString(), Interval);
	}
}
