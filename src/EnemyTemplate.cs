/*
 * Holds the fixed description of an enemy type: names, prefab, weapon, active abilities, config
 * and a stats curve. GetStats asks the curve for a level's stats on every call, while resistances
 * are fixed when the template is built. The prefab, the weapon and each active ability are
 * reported as asset bundle needs.
 */
using UnityEngine;

public class EnemyTemplate : IRequiresAssetBundles
{
    public string Name;
    public string AiName;
    public string PrefabName;
    public string ClassName;
    public Weapon Weapon;
    public ActiveAbility[] ActiveAbilities;
    public CreatureConfig Config;
    public Vector3 StatusEffectScale = Vector3.one;
    private IStatsCurve StatsCurve;
    private Resistances Resistances;

    public EnemyTemplate(string name, string aiName, string prefabName, IStatsCurve statsCurve, Resistances resistances = null, string className = null,
        Weapon weapon = null, PassiveAbility[] passiveAbilities = null, ActiveAbility[] activeAbilities = null, IAbilityResourceDistribution resourceDistribution = null, CreatureConfig config = null)
    {
        Name = name;
        AiName = aiName;
        PrefabName = prefabName;
        StatsCurve = statsCurve;
        // A null argument becomes a new Resistances, so GetResistances never returns null.
        Resistances = resistances ?? new Resistances();
        ClassName = className;
        Weapon = weapon;
        ActiveAbilities = activeAbilities;
        Config = config;
    }

    /// <summary>
    /// Returns this so that the call chains onto the constructor.
    /// </summary>
    public EnemyTemplate SetStatusEffectScale(Vector3 scale)
    {
        StatusEffectScale = scale;
        return this;
    }

    public Stats GetStats(int level)
    {
        return StatsCurve.GetStatsAtLevel(level);
    }

    public Resistances GetResistances()
    {
        return Resistances;
    }

    public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
    {
        requiredAssetBundles.AddAsset(PrefabName);
        requiredAssetBundles.AddRequiredAssetBundles(Weapon);
        // A null ability array adds nothing beyond the prefab and the weapon.
        if (ActiveAbilities != null)
        {
            foreach (ActiveAbility ability in ActiveAbilities)
            {
                requiredAssetBundles.AddRequiredAssetBundles(ability);
            }
        }
    }
}
