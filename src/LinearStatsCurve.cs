/// <summary>
/// Computes stats at a level as each initial stat plus its per-level increment times (level - 1).
/// </summary>
public class LinearStatsCurve : IStatsCurve {
	Stats InitialStats;
	Stats StatsPerLevel;

	public LinearStatsCurve(Stats initialStats, Stats statsPerLevel) {
		InitialStats = initialStats;
		StatsPerLevel = statsPerLevel;
	}

	public Stats GetStatsAtLevel(int level) {
		return Stats.LinearExtrapolate(InitialStats, StatsPerLevel, level);
	}
}
