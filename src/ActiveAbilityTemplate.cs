/*
 * Definition of an active ability, set once in the constructor and shared by ActiveAbility
 * instances. It holds identity, icon, cooldown, charges and per-level charge growth, activation
 * cost, per-level upgrade costs and configurations, allowed heroes, rarity and a shop flag.
 * GetShopPrice turns the rarity into a fixed price.
 */
using System;
using System.Collections.Generic;

public class ActiveAbilityTemplate {
    private int Id;
    private string IconName;

    public ActiveAbilityTemplate(string nameKey, int id, string iconName, int cooldown, int charges, int chargesPerLevel, AbilityResources activationCost, Dictionary<int, List<ResourceCost>> upgradeCosts, Dictionary<int, AbilityConfiguration> abilityconfigurations, List<string> equippableHeroes = null, EquipmentRarity rarity = EquipmentRarity.COMMON, bool inShopRotation = false, int rank = 1)
    {
        Id = id;
        NameKey = nameKey;
        IconName = iconName;
        Cooldown = cooldown;
        // A null activation cost becomes an all-zero AbilityResources, so ActivationCost never
        // returns null.
        ActivationCost = activationCost ?? new AbilityResources(0, 0, 0, 0, 0, 0);
        Charges = charges;
        EquippableHeroes = equippableHeroes;
        UpgradeCosts = upgradeCosts;
        Rarity = rarity;
        ChargesPerLevel = chargesPerLevel;
        InShopRotation = inShopRotation;
        AbilityConfigurations = abilityconfigurations;
    }

    public string NameKey { get; private set; }
    public AbilityResources ActivationCost { get; private set; }
    public int Cooldown { get; private set; }
    public int Charges { get; private set; }
    public int ChargesPerLevel { get; private set; }
    public List<string> EquippableHeroes { get; private set; }

    /// <summary>
    /// Keyed by the level being upgraded from; ActiveAbility reads it for costs, affordability and
    /// refunds.
    /// </summary>
    public Dictionary<int, List<ResourceCost>> UpgradeCosts { get; private set; }
    public EquipmentRarity Rarity { get; private set; }
    public bool InShopRotation { get; private set; }
    public List<String> equippableHeroes { get; private set; }

    public Dictionary<int, AbilityConfiguration> AbilityConfigurations { get; private set; }
    
    public override string ToString() {
        return NameKey;
    }
    public int GetId()
    {
        return Id;
    }

    public string GetIconName()
    {
        return IconName;
    }

    public int GetShopPrice()
    {
        // Price is fixed per rarity, from 1000 for COMMON up to 25000 for MYTHICAL; any other
        // rarity logs a configuration error and returns 99999.
        switch (Rarity)
        {
            case EquipmentRarity.COMMON:
                return 1000;
            case EquipmentRarity.UNCOMMON:
                return 2500;
            case EquipmentRarity.EXOTIC:
                return 5000;
            case EquipmentRarity.UNIQUE:
                return 10000;
            case EquipmentRarity.MYTHICAL:
                return 25000;
            default:
                GameLogic.DebugLogError("Configuration error in shop price for " + NameKey);
                return 99999;
        }
    }
}
