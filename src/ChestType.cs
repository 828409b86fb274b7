/// <summary>
/// Chest kinds: BASIC, RARE and EPIC.
/// </summary>
public enum ChestType
{
	BASIC, RARE, EPIC
}
