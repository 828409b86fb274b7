/*
 * Builds a Weapon: the base receives the name key, the icon (DEFAULT_ICON_NAME when null), prefab,
 * stats, per-level stats, rarity, a fixed 1, the passive and the id, which defaults to -1. The
 * weapon then fills its own type lookups, leaving the attack speed and range tables empty.
 */
using System.Collections.Generic;

public partial class Weapon
{
    public Weapon(string nameKey, string iconName, string prefabName, Stats stats, Stats statsPerLevel, EquipmentRarity rarity, WeaponType type, AbilityResource generatedResource, int id = -1, PassiveAbility passiveAbility = null)
        : base(nameKey, iconName ?? DEFAULT_ICON_NAME, prefabName, stats, statsPerLevel, rarity, 1, passiveAbility, id)
    {
        Type = type;
        GeneratedResource = generatedResource;
        WeaponTypeToAttackSpeed = new Dictionary<WeaponType, float>();
        WeaponTypeToRange = new Dictionary<WeaponType, float>();
        WeaponTypeToMinimumRange = new Dictionary<WeaponType, float>();
        // Only MEDICAL, BLOWDART, GADGET, CHEMICAL and LASER get an entry, all TECHNOLOGICAL.
        WeaponTypeToDamageType = new Dictionary<WeaponType, DamageType>
        {
            { WeaponType.MEDICAL, DamageType.TECHNOLOGICAL }, { WeaponType.BLOWDART, DamageType.TECHNOLOGICAL }, { WeaponType.GADGET, DamageType.TECHNOLOGICAL },
            { WeaponType.CHEMICAL, DamageType.TECHNOLOGICAL }, { WeaponType.LASER, DamageType.TECHNOLOGICAL }
        };
        // LASER is in both tables: TECHNOLOGICAL damage and the LASER secondary type.
        WeaponTypeToSecondaryDamageType = new Dictionary<WeaponType, SecondaryDamageType>
        {
            { WeaponType.HANDGUN, SecondaryDamageType.BULLET }, { WeaponType.SHOTGUN, SecondaryDamageType.BULLET }, { WeaponType.RIFLE, SecondaryDamageType.BULLET },
            { WeaponType.HUNTING_RIFLE, SecondaryDamageType.BULLET }, { WeaponType.SNIPER, SecondaryDamageType.BULLET },
            { WeaponType.LASER, SecondaryDamageType.LASER }, { WeaponType.BOMB, SecondaryDamageType.EXPLOSIVE }
        };
    }
}
