/// <summary>
/// Whom an ability aims at: an enemy, the user itself, no one, or a target.
/// </summary>
public enum AbilityAITarget
{
	ENEMY, SELF, NONE, TARGET
}
