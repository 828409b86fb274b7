/// <summary>
/// Damage categories: physical, technological and raw.
/// </summary>
public enum DamageType
{
	PHYSICAL, TECHNOLOGICAL, RAW
}
