/// <summary>
/// Chooses which arena rewards list is shown: the one by rank or the one by points.
/// </summary>
public enum ArenaRewardsTab
{
	RANK, POINTS
}
