/*
 * Builds a fresh Weapon on each call from a fixed name key, icon, prefab, type, resource, rarity
 * and passive, blending base and per-level stats between stored minimum and maximum Stats. One
 * fraction t, drawn from the caller's range, drives both blends, so a high roll lifts base stats
 * and growth together.
 */
using System.Collections.Generic;
using UnityEngine;

/** Generates weapons whose stats lie between a minimum and a maximum, at a random point in [min, max]. */
public class SpreadWeaponTemplate : IWeaponTemplate
{
    private string NameKey;
    private string IconName;
    private string PrefabName;
    private WeaponType Type;
    private AbilityResource GeneratedResource;
    private EquipmentRarity Rarity;
    private Stats MinBaseStats, MaxBaseStats, MinStatsPerLevel, MaxStatsPerLevel;
    private PassiveAbility PassiveAbility;

    public SpreadWeaponTemplate(string nameKey, string iconName, string prefabName, WeaponType type, AbilityResource generatedResource, EquipmentRarity rarity,
        Stats minBaseStats, Stats maxBaseStats, Stats minStatsPerLevel, Stats maxStatsPerLevel, PassiveAbility passiveAbility = null)
    {
        NameKey = nameKey;
        IconName = iconName;
        PrefabName = prefabName;
        Type = type;
        GeneratedResource = generatedResource;
        Rarity = rarity;
        MinBaseStats = minBaseStats;
        MaxBaseStats = maxBaseStats;
        MinStatsPerLevel = minStatsPerLevel;
        MaxStatsPerLevel = maxStatsPerLevel;
        PassiveAbility = passiveAbility;
    }

    public Weapon Generate(float min, float max)
    {
        float t = Random.Range(min, max);
        return new Weapon(NameKey, IconName, PrefabName, Lerp(MinBaseStats, MaxBaseStats, t), Lerp(MinStatsPerLevel, MaxStatsPerLevel, t),
            Rarity, Type, GeneratedResource, passiveAbility: PassiveAbility);
    }

    /// <summary>
    /// Starts from new Stats(min) and overwrites only the keys that max enumerates; keys absent
    /// from max keep min's value. For example, min 10, max 20 and t 0.25 give 12.5, and because
    /// Mathf.Lerp clamps t, a t above 1 still gives 20.
    /// </summary>
    private static Stats Lerp(Stats min, Stats max, float t)
    {
        Stats result = new Stats(min);
        foreach (KeyValuePair<Stat, float> kvp in max)
        {
            result.Set(kvp.Key, Mathf.Lerp(min.Get(kvp.Key), kvp.Value, t));
        }
        return result;
    }
}
