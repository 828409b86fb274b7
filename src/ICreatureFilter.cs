/// <summary>
/// Predicate deciding whether a creature matches.
/// </summary>
public interface ICreatureFilter
{
	bool Matches(Creature creature);
}
