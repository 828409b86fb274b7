/// <summary>
/// Two party tab values: WEAPON is 0 and ABILITY is 1.
/// </summary>
public enum PartyTabEnum
{
	WEAPON, ABILITY
}
