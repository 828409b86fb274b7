/// <summary>
/// Creature settings that carry only a weapon type, fixed at construction.
/// </summary>
public class BasicEnemyConfig : CreatureConfig
{
    public WeaponType WeaponType;

    public BasicEnemyConfig(WeaponType weaponType)
    {
        WeaponType = weaponType;
    }
}
