/// <summary>
/// Mission tiers 0–2; MissionDatabase casts its tier loop index to these.
/// </summary>
public enum DifficultyTier
{
	NORMAL, HARD, VERY_HARD
}
