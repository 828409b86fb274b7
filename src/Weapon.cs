/*
 * Extends Equipment with a weapon type and a generated ability resource. Attack speed, range,
 * minimum range and damage types are looked up per type in dictionaries; minimum range and both
 * damage types fall back to defaults when the type has no entry. Upgrade costs come from the
 * shared WeaponDatabase table by level, and destroy refunds sum a fraction of every upgrade paid.
 * Loading takes the database entry for the saved name key, overlays saved values and stores the
 * hash that ToJSON checks.
 */
using System.Collections.Generic;
using SimpleJSON;
using System;

public partial class Weapon : Equipment, ISerializable
{
    private const string DEFAULT_ICON_NAME = "assets://weapons-icons/weapon_ph_icon";

    private AbilityResource GeneratedResource;

    private Dictionary<WeaponType, float> WeaponTypeToAttackSpeed;
    private Dictionary<WeaponType, float> WeaponTypeToRange;
    private Dictionary<WeaponType, float> WeaponTypeToMinimumRange;
    private Dictionary<WeaponType, DamageType> WeaponTypeToDamageType;
    private Dictionary<WeaponType, SecondaryDamageType> WeaponTypeToSecondaryDamageType;

    private WeaponType Type;

    public static Stats ZeroStats = new Stats();

    /// <summary>
    /// Builds new Stats objects from the source's base and per-level stats, but passes the same
    /// PassiveAbility instance.
    /// </summary>
    public static Weapon DeepClone(Weapon weapon)
    {
        PassiveAbility passiveAbility = weapon.GetPassiveAbility();
        return new Weapon(weapon.GetNameKey(), weapon.GetIconName(), weapon.GetPrefabName(),new Stats(weapon.GetBaseStats()),new Stats(weapon.GetStatsPerLevel()),
            weapon.GetRarity(), weapon.GetWeaponType(), weapon.GetGeneratedResource(),id: weapon.GetID(),passiveAbility: passiveAbility);
    }

    public static Weapon GetSimpleCreatureWeapon(WeaponType type)
    {
        // Every weapon made here shares the one static ZeroStats object for both base and
        // per-level stats.
        return new Weapon(null, null, null, ZeroStats, ZeroStats, EquipmentRarity.COMMON, type, AbilityResource.NONE);
    }

    public static Weapon FromJSON(JSONNode json)
    {
        Weapon weapon = WeaponDatabase.Instance.Get(json["nameKey"]);
        // Saved values are written onto the weapon returned by WeaponDatabase, and only then is
        // the hash set, so a following ToJSON check passes for this state.
        weapon.LoadValuesFromJSON(json);
        weapon.SetHash(weapon.CalculateHash());
        return weapon;
    }

    public override JSONNode ToJSON()
    {
        JSONNode data = base.ToJSON();
        return data;
    }

    public WeaponType GetWeaponType()
    {
        return Type;
    }

    public float GetAttackSpeed()
    {
        float overrideValue = 1;
        WeaponTypeToAttackSpeed.TryGetValue(Type, out overrideValue);
        return overrideValue;
    }

    public float GetRange()
    {
        float overrideValue = 1;
        WeaponTypeToRange.TryGetValue(Type, out overrideValue);
        return overrideValue;
    }

    public float GetMinimumRange()
    {
        float overrideValue = 0;
        if (WeaponTypeToMinimumRange.TryGetValue(Type, out overrideValue))
        {
            return overrideValue;
        }
        return 0;   // Optional - default to 0
    }

    public DamageType GetDamageType()
    {
        DamageType overrideValue;
        if (WeaponTypeToDamageType.TryGetValue(Type, out overrideValue))
        {
            return overrideValue;
        }
        
        // Types without an entry deal PHYSICAL damage and no secondary damage.
        return DamageType.PHYSICAL;
    }

    public SecondaryDamageType GetSecondaryDamageType()
    {
        SecondaryDamageType overrideValue;
        if (WeaponTypeToSecondaryDamageType.TryGetValue(Type, out overrideValue))
        {
            return overrideValue;
        }
        return SecondaryDamageType.NONE;
    }

    public AbilityResource GetGeneratedResource()
    {
        return GeneratedResource;
    }

    public override List<ResourceCost> GetResourceCosts()
    {
        List<ResourceCost> retVal;
        // Upgrade cost depends only on level, so it is the same for every weapon at a given level.
        if (WeaponDatabase.Instance.WeaponUpgradeCosts.TryGetValue(Level, out retVal))
        {
            return retVal;
        }
        return new List<ResourceCost>();
    }

    public override Dictionary<ResourceType, float> GetDestroyRefunds()
    {
        Dictionary<ResourceType, float> refunds = new Dictionary<ResourceType, float>();
        // Walks from the current level down to 1, summing each level's costs scaled by
        // REFUND_FRACTION and the rarity modifier; level 10 reads the level-9 table, so at level
        // 10 the level-9 costs are added twice, then levels 8 down to 1 once each.
        for (int level = Level; level > 0; level--)
        {
            List<ResourceCost> costs;
            int costLevel = level == 10 ? level - 1 : level;
            if (WeaponDatabase.Instance.WeaponUpgradeCosts.TryGetValue(costLevel, out costs))
            {
                foreach (ResourceCost cost in costs)
                {
                    float amount = 0;
                    // A missing entry leaves amount at 0, so the first cost of a type starts the
                    // sum.
                    refunds.TryGetValue(cost.GetResourceType(), out amount);
                    refunds[cost.GetResourceType()] = amount + cost.GetAmount() * GameLogic.REFUND_FRACTION * GameLogic.Instance.RefundRarityModifier(Rarity);
                }
            }
        }

        return refunds;
    }

    public override System.Text.StringBuilder GetDataToHash(System.Text.StringBuilder sb = null)
    {
        sb = sb ?? new System.Text.StringBuilder();
        base.GetDataToHash(sb);
        sb.Append("Type_");
        // Appends the numeric type, so changing the type also changes the hash.
        sb.Append((int)Type);

        return sb;
    }
}
