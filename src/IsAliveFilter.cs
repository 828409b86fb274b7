/// <summary>
/// Matches non-null creatures that are not dead, and rejects null entries.
/// </summary>
public class IsAliveFilter : ICreatureFilter {
	
	public IsAliveFilter() { }
	
	public bool Matches(Creature creature) {
		return creature != null && !creature.IsDead;
	}
}
