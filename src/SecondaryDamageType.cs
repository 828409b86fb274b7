/// <summary>
/// NONE plus BULLET, LASER and EXPLOSIVE, which Weapon maps from weapon types.
/// </summary>
public enum SecondaryDamageType
{
	NONE, BULLET, LASER, EXPLOSIVE
}
