/// <summary>
/// Matches creatures whose faction the stored faction is not friendly to.
/// </summary>
public class EnemyFilter : ICreatureFilter {
	
	private Faction MyFaction;
	
	public EnemyFilter(Faction myFaction) {
		this.MyFaction = myFaction;
	}
	
	public bool Matches(Creature creature) {
		return !MyFaction.IsFriendlyTo(creature.GetFaction());
	}
}
