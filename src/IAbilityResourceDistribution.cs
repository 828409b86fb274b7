/// <summary>
/// Draws an ability resource for the given battle.
/// </summary>
public interface IAbilityResourceDistribution
{
	AbilityResource Draw(Battle battle);
}
