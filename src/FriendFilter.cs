/// <summary>
/// Matches creatures whose faction the stored faction counts as friendly under IsFriendlyTo.
/// </summary>
public class FriendFilter : ICreatureFilter {
	
	private Faction MyFaction;
	
	public FriendFilter(Faction myFaction) {
		this.MyFaction = myFaction;
	}
	
	public bool Matches(Creature creature) {
		return MyFaction.IsFriendlyTo(creature.GetFaction());
	}
}
