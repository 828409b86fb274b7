/// <summary>
/// Named body locations, AIM through WEAPON, plus NONE.
/// </summary>
public enum BodyPoint
{
	NONE, AIM, ARM, BAR, FEET, HEAD, PROJECTILE, WEAPON
}
