/// <summary>
/// Produces a Weapon from a template between min and max.
/// </summary>
public interface IWeaponTemplate
{
	Weapon Generate(float min, float max);
}
