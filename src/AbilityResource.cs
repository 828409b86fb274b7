/// <summary>
/// Ability resource kinds with NONE first; AbilityResources uses each value as an array index.
/// </summary>
public enum AbilityResource
{
	NONE, RED, YELLOW, GREEN, BLUE, PURPLE, COLOURLESS, AP
}
