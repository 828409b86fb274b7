using System;

/// <summary>
/// A simpler, immutable meant for battle. Cannot be used to produce
/// combat logs.
/// </summary>
public class BattleEquipment {

	protected string Name;
	
	protected Stats Stats;

	public BattleEquipment(string name, Stats stats) {
		if (stats == null) {
			throw new ArgumentNullException("Stats must not be null");
		}
		this.Name = name;
		this.Stats = stats;
	}

	public float GetStat(Stat stat) {
		return Stats.Get(stat);
	}
	
	public bool HasStat(Stat stat) {
		return Stats.Has(stat);
	}
}
