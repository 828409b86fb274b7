/// <summary>
/// Returns Weapon.DeepClone of the weapon given to the constructor from Generate, ignoring min and
/// max.
/// </summary>
public class OriginalWeaponTemplate : IWeaponTemplate
{
    private Weapon Weapon;

    public OriginalWeaponTemplate(Weapon weapon)
    {
        Weapon = weapon;
    }

    public Weapon Generate(float min, float max)
    {
        return Weapon.DeepClone(Weapon);
    }
}
