/// <summary>
/// Matches every creature except the single one given, so a searcher can skip itself.
/// </summary>
public class ExcludeFilter : ICreatureFilter {
	
	private Creature CreatureToExclude;
	
	public ExcludeFilter(Creature creatureToExclude) {
		this.CreatureToExclude = creatureToExclude;
	}
	
	public bool Matches(Creature creature) {
		return creature != CreatureToExclude;
	}
}
