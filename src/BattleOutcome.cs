/// <summary>
/// A battle's result; PENDING comes first, so it is the default value.
/// </summary>
public enum BattleOutcome
{
	PENDING, VICTORY, DEFEAT
}
