/*
 * Builds a fixed, in-memory catalogue of ability templates on first use and answers lookups
 * against it. The singleton accessor constructs the one shared instance, and its constructor runs
 * LoadFromCode. That method assembles each entry from local values, calls GetUpgradeCosts to turn
 * a few resource multipliers into four tiers of rounded costs, and hands the finished template to
 * Add. Add files every template twice, once by key and once in the list for its rarity. Get and
 * GetByRarity read only those two maps, and no method here changes the maps after construction.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds two views of the same templates: a by-key map and a by-rarity grouping. Add fills both
/// together, so an entry reachable through one is reachable through the other, unless the same key
/// is registered twice.
/// </summary>
public class AbilityDatabase
{
    /// <summary>
    /// Backing field for Instance. It stays null until the first read of Instance, which fills it
    /// and then returns the same object on every later read.
    /// </summary>
    static AbilityDatabase _Instance;
    /// <summary>
    /// Maps NameKey to template using the default string comparer, so lookups are ordinal and
    /// case-sensitive. A later Add with the same key replaces the earlier entry here.
    /// </summary>
    Dictionary<string, ActiveAbilityTemplate> Abilities = new Dictionary<string, ActiveAbilityTemplate>();
    /// <summary>
    /// Groups templates by their Rarity, each list in registration order. A rarity gets a list only
    /// once at least one template with it has been added, which is why GetByRarity must handle a
    /// missing key.
    /// </summary>
    Dictionary<EquipmentRarity, List<ActiveAbilityTemplate>> RarityToAbilities = new Dictionary<EquipmentRarity, List<ActiveAbilityTemplate>>();
    
    /// <summary>
    /// Each construction runs the full LoadFromCode registration. A caller using new instead of
    /// Instance therefore gets its own independent catalogue, with freshly built templates and cost
    /// tables.
    /// </summary>
    public AbilityDatabase()
    {
        LoadFromCode();
    }

    /// <summary>
    /// Lazily builds the shared catalogue. The first read pays for the whole LoadFromCode
    /// registration, and every later read returns the cached object without rebuilding anything.
    /// </summary>
    public static AbilityDatabase Instance
    {
        get
        {
            if(_Instance == null)
            {
                _Instance = new AbilityDatabase();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Registers one template under its NameKey and appends it to its rarity's list. In the shown
    /// code it is called only from LoadFromCode, once per block, so the order of blocks there is
    /// the order within each rarity list. For example, the COMMON list starts with Charge, then
    /// EnhanceGadgets, because Sentry, registered first, is UNCOMMON.
    /// </summary>
    void Add(ActiveAbilityTemplate abilityTemplate)
    {
        // A null template is ignored rather than failing, so neither map gains an entry for it.
        if (abilityTemplate == null)
        {
            return;
        }
        // Indexer assignment, rather than Dictionary.Add, means a repeated NameKey overwrites
        // silently instead of throwing. The rarity list below still gains the new object, so the
        // earlier one stays listed there.
        Abilities[abilityTemplate.NameKey] = abilityTemplate;
        
        var rarity = abilityTemplate.Rarity;
        // The first template of a given rarity creates that rarity's list. Without this step, the
        // indexer read in the append below would throw KeyNotFoundException.
        if (!RarityToAbilities.ContainsKey(rarity))
        {
            RarityToAbilities[rarity] = new List<ActiveAbilityTemplate>();
        }

        RarityToAbilities[rarity].Add(abilityTemplate);
    }

    /// <summary>
    /// Returns the template for nameKey, or null after logging an error through
    /// GameLogic.DebugLogError when the key is absent, so callers must null-check. A null nameKey
    /// is not handled here and makes TryGetValue throw ArgumentNullException.
    /// </summary>
    public ActiveAbilityTemplate Get(string nameKey)
    {
        ActiveAbilityTemplate abilityTemplate;
        // TryGetValue does the lookup once, instead of a ContainsKey check followed by a second
        // indexer read.
        if (Abilities.TryGetValue(nameKey, out abilityTemplate))
        {
            return abilityTemplate;
        }
        GameLogic.DebugLogError("Could not find ability with nameKey (" + nameKey + ")");
        return null;
    }

    /// <summary>
    /// Returns every template registered with the given rarity, enabled or not, in registration
    /// order. With the current data, MYTHICAL yields only AerialStrike and EXOTIC yields Remedy,
    /// Convert and OverloadBeam.
    /// </summary>
    public List<ActiveAbilityTemplate> GetByRarity(EquipmentRarity rarity)
    {
        if(RarityToAbilities.ContainsKey(rarity))
        {
            // Hands back the stored list itself, not a copy. A caller that adds to or removes from
            // it changes what later GetByRarity calls return.
            return RarityToAbilities[rarity];
        }

        // A rarity with no registered template gets a new empty list on each call, so callers
        // never receive null. Changes to this list do not reach the catalogue.
        return new List<ActiveAbilityTemplate>();
    }

    public void UnlockAll()
    {
    }

    public void RankUpAll()
    {
    }

    /// <summary>
    /// Registers the whole catalogue, one brace-scoped block per ability, so each block can reuse
    /// the same local names. Every block gathers key, index, icon path, three unlock values,
    /// requirements, upgrade costs, a configuration table keyed from 1, class tags, rarity and the
    /// enabled flag. It then passes them positionally to the ActiveAbilityTemplate constructor with
    /// a trailing 1. unlockSpanLength, maxUnlockPercent and healthPercent are 0 in every block.
    /// Argument order must match the constructor's parameter order, since nothing is named.
    /// </summary>
    void LoadFromCode()
    {
        {
            // Sentry is UNCOMMON and enabled, one of only ten entries registered with enabled
            // true. Its requirements set the first two of the six AbilityResources counts to 1
            // each. Upgrade costs use gold 1, red 0.5 and yellow 0.5, which GetUpgradeCosts turns
            // into 1000 gold, 5 red and 5 yellow at tier 1, and 80000 gold, 250 red and 250 yellow
            // at tier 4.
            var nameKey = "Sentry";
            var abilityIndex = 16;
            var iconURL = "assets://abilities-icons/Sentry_icon_new";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(1, 1, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(gold: 1, red: 0.5f, yellow: 0.5f);
            // Ten configuration entries, keys 1 to 10, each with six arguments. The third argument
            // steps from 8 to 10 at key 6 and the fifth stays at 60000 throughout, while the first
            // rises from 0.4 at key 1 to 1.4 at key 10.
            var configuration = new Dictionary<int, AbilityConfiguration>();
            configuration.Add(1, new AbilityConfiguration(0.4f, 0, 8, 0, 60000, 0));
            configuration.Add(2, new AbilityConfiguration(0.5f, 0, 8, 0, 60000, 0));
            configuration.Add(3, new AbilityConfiguration(0.6f, 0, 8, 0, 60000, 0));
            configuration.Add(4, new AbilityConfiguration(0.7f, 0, 8, 0, 60000, 0));
            configuration.Add(5, new AbilityConfiguration(0.875f, 0, 8, 0, 60000, 0));
            configuration.Add(6, new AbilityConfiguration(0.95f, 0, 10, 0, 60000, 0));
            configuration.Add(7, new AbilityConfiguration(1.05f, 0, 10, 0, 60000, 0));
            configuration.Add(8, new AbilityConfiguration(1.15f, 0, 10, 0, 60000, 0));
            configuration.Add(9, new AbilityConfiguration(1.25f, 0, 10, 0, 60000, 0));
            configuration.Add(10, new AbilityConfiguration(1.4f, 0, 10, 0, 60000, 0));
            // A single Engineer tag. Tag lists run Engineer here, Doctor from MedicinalHerbs,
            // Agent from ChargedShot and Miner from SmallDynamiteStick, then are empty from
            // AutoAttack onward.
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.UNCOMMON;
            var enabled = true;

            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Charge is COMMON and enabled, and its only requirement is a count of 2 in the second
            // AbilityResources slot. The named arguments gold 1, red 0, yellow 1 leave red out of
            // every tier, because GetUpgradeCosts skips multipliers that are not above zero. Tier
            // 1 therefore costs 1000 gold and 10 yellow, and tier 3 costs 25000 gold and 150
            // yellow.
            var nameKey = "Charge";
            var abilityIndex = 63;
            var iconURL = "assets://abilities-icons/Charge_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 2, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(gold: 1, red: 0, yellow: 1);
            // Across keys 1 to 10, the first argument climbs by 0.2 per key from 1.3 to 3.1. The
            // third falls from 3 to 1, stepping down at keys 4 and 8. The fourth rises from 3 to
            // 5, stepping up at keys 6 and 10.
            var configuration = new Dictionary<int, AbilityConfiguration>();
            configuration.Add(1, new AbilityConfiguration(1.3f, 0, 3, 3, 0, 0));
            configuration.Add(2, new AbilityConfiguration(1.5f, 0, 3, 3, 0, 0));
            configuration.Add(3, new AbilityConfiguration(1.7f, 0, 3, 3, 0, 0));
            configuration.Add(4, new AbilityConfiguration(1.9f, 0, 2, 3, 0, 0));
            configuration.Add(5, new AbilityConfiguration(2.1f, 0, 2, 3, 0, 0));
            configuration.Add(6, new AbilityConfiguration(2.3f, 0, 2, 4, 0, 0));
            configuration.Add(7, new AbilityConfiguration(2.5f, 0, 2, 4, 0, 0));
            configuration.Add(8, new AbilityConfiguration(2.7f, 0, 1, 4, 0, 0));
            configuration.Add(9, new AbilityConfiguration(2.9f, 0, 1, 4, 0, 0));
            configuration.Add(10, new AbilityConfiguration(3.1f, 0, 1, 5, 0, 0));
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = true;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // EnhanceGadgets opens a run of four disabled COMMON Engineer entries: EnhanceGadgets,
            // EnhanceGuns, EnhanceTools and EnhanceTrinkets. They share the same five-entry
            // configuration table and icon path, and differ in index, requirements and upgrade
            // resources. Here the positional 1 is gold and the named yellow and blue are 1 each,
            // giving tier 2 costs of 5000 gold, 40 yellow and 40 blue.
            var nameKey = "EnhanceGadgets";
            var abilityIndex = 69;
            var iconURL = "assets://abilities-icons/Charge_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 1, 0, 1, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, yellow: 1f, blue: 1f);
            // This table is shared by the four Enhance entries. The first argument grows by 0.25
            // per key from 2 to 3, the third stays at 8, and the fourth goes 8, 8, 9, 9, 10.
            var configuration = new Dictionary<int, AbilityConfiguration>();
            configuration.Add(1, new AbilityConfiguration(2, 0, 8, 8, 0, 0));
            configuration.Add(2, new AbilityConfiguration(2.25f, 0, 8, 8, 0, 0));
            configuration.Add(3, new AbilityConfiguration(2.5f, 0, 8, 9, 0, 0));
            configuration.Add(4, new AbilityConfiguration(2.75f, 0, 8, 9, 0, 0));
            configuration.Add(5, new AbilityConfiguration(3, 0, 8, 10, 0, 0));
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Requirements match Sentry's, a 1 in each of the first two slots. Costs mix red and
            // yellow at 1 each, so every tier lists gold, then red, then yellow, in equal resource
            // amounts, such as 25000 gold with 150 red and 150 yellow at tier 3.
            var nameKey = "EnhanceGuns";
            var abilityIndex = 70;
            var iconURL = "assets://abilities-icons/Charge_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(1, 1, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, red: 1f, yellow: 1);
            var configuration = new Dictionary<int, AbilityConfiguration>();
            configuration.Add(1, new AbilityConfiguration(2, 0, 8, 8, 0, 0));
            configuration.Add(2, new AbilityConfiguration(2.25f, 0, 8, 8, 0, 0));
            configuration.Add(3, new AbilityConfiguration(2.5f, 0, 8, 9, 0, 0));
            configuration.Add(4, new AbilityConfiguration(2.75f, 0, 8, 9, 0, 0));
            configuration.Add(5, new AbilityConfiguration(3, 0, 8, 10, 0, 0));
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // With yellow doubled to 2 and red at 0, only gold and yellow are charged: 1000 and 20
            // at tier 1, 5000 and 80 at tier 2, 25000 and 300 at tier 3, and 80000 and 1000 at
            // tier 4.
            var nameKey = "EnhanceTools";
            var abilityIndex = 68;
            var iconURL = "assets://abilities-icons/Charge_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 2, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, red: 0, yellow: 2f);
            var configuration = new Dictionary<int, AbilityConfiguration>();
            configuration.Add(1, new AbilityConfiguration(2, 0, 8, 8, 0, 0));
            configuration.Add(2, new AbilityConfiguration(2.25f, 0, 8, 8, 0, 0));
            configuration.Add(3, new AbilityConfiguration(2.5f, 0, 8, 9, 0, 0));
            configuration.Add(4, new AbilityConfiguration(2.75f, 0, 8, 9, 0, 0));
            configuration.Add(5, new AbilityConfiguration(3, 0, 8, 10, 0, 0));
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Needs 1 in the second and third requirement slots. The yellow and green multipliers
            // of 1 put yellow before green in each tier list, since GetUpgradeCosts always appends
            // in gold, red, yellow, green, blue order.
            var nameKey = "EnhanceTrinkets";
            var abilityIndex = 71;
            var iconURL = "assets://abilities-icons/Charge_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 1, 1, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, yellow: 1f, green: 1);
            var configuration = new Dictionary<int, AbilityConfiguration>();
            configuration.Add(1, new AbilityConfiguration(2, 0, 8, 8, 0, 0));
            configuration.Add(2, new AbilityConfiguration(2.25f, 0, 8, 8, 0, 0));
            configuration.Add(3, new AbilityConfiguration(2.5f, 0, 8, 9, 0, 0));
            configuration.Add(4, new AbilityConfiguration(2.75f, 0, 8, 9, 0, 0));
            configuration.Add(5, new AbilityConfiguration(3, 0, 8, 10, 0, 0));
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Ignite reuses Sentry's cost shape, gold 1 with red and yellow at 0.5, and the same
            // first-two-slot requirements, but it is disabled and COMMON.
            var nameKey = "Ignite";
            var abilityIndex = 64;
            var iconURL = "assets://abilities-icons/ignite";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(1, 1, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, red: 0.5f, yellow: 0.5f);
            // Two arguments move in opposite directions: the first grows by 0.5 from 3 to 5, while
            // the fifth shrinks by 2000 from 10000 to 2000. Key 5 therefore pairs the largest
            // first value with the smallest fifth.
            var configuration = new Dictionary<int, AbilityConfiguration>();
            configuration.Add(1, new AbilityConfiguration(3, 0, 0, 0, 10000, 0));
            configuration.Add(2, new AbilityConfiguration(3.5f, 0, 0, 0, 8000, 0));
            configuration.Add(3, new AbilityConfiguration(4, 0, 0, 0, 6000, 0));
            configuration.Add(4, new AbilityConfiguration(4.5f, 0, 0, 0, 4000, 0));
            configuration.Add(5, new AbilityConfiguration(5, 0, 0, 0, 2000, 0));
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // TinyMissile declares no requirements variable and passes null in that constructor
            // position, and its configuration dictionary has no entries at all. Costs are gold 1
            // with red 1, for example 80000 gold and 500 red at tier 4.
            var nameKey = "TinyMissile";
            var abilityIndex = 17;
            var iconURL = "assets://abilities-icons/tiny_missile_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var upgradeCosts = GetUpgradeCosts(gold: 1, red: 1);
            var configuration = new Dictionary<int, AbilityConfiguration>();
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                null, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // DefenseDrone has a null icon path, one of several entries built without one. Costs
            // are gold 1 and yellow 1, with red named as 0 and so absent from every tier.
            var nameKey = "DefenseDrone";
            var abilityIndex = 18;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 1, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(gold: 1, red: 0, yellow: 1);
            // Only the fifth and sixth arguments vary: the fifth rises by 5000 from 10000 to
            // 30000, and the sixth by 50 from 50 to 250. The first four arguments are zero at
            // every key.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(0, 0, 0, 0, 10000, 50) },
                    {2, new AbilityConfiguration(0, 0, 0, 0, 15000, 100) },
                    {3, new AbilityConfiguration(0, 0, 0, 0, 20000, 150) },
                    {4, new AbilityConfiguration(0, 0, 0, 0, 25000, 200) },
                    {5, new AbilityConfiguration(0, 0, 0, 0, 30000, 250) },
                };
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Uses the same cost multipliers as DefenseDrone, gold 1 and yellow 1, and the same
            // null icon, but its requirement is 2 in the second slot.
            var nameKey = "MagneticBeacon";
            var abilityIndex = 49;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 2, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, red: 0, yellow: 1);
            // The first argument rises by 1 from 5 to 9 and the fifth by 2500 from 7500 to 17500,
            // while every other argument stays zero.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(5, 0, 0, 0, 7500, 0) },
                    {2, new AbilityConfiguration(6, 0, 0, 0, 10000, 0) },
                    {3, new AbilityConfiguration(7, 0, 0, 0, 12500, 0) },
                    {4, new AbilityConfiguration(8, 0, 0, 0, 15000, 0) },
                    {5, new AbilityConfiguration(9, 0, 0, 0, 17500, 0) },
                };
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Crosswire passes GetUpgradeCosts purely positional fractional values: 2f is gold,
            // 0.8f is red and 1.2f is yellow. Traced through the tier bases, that gives 2000 gold,
            // 8 red and 12 yellow at tier 1, and 160000 gold, 400 red and 600 yellow at tier 4.
            // Requirements are 2 and 3 in the first two slots.
            var nameKey = "Crosswire";
            var abilityIndex = 1;
            var iconURL = "assets://abilities-icons/crosswire";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(2, 3, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(2f, 0.8f, 1.2f);
            // The fifth argument rises by 1000 per key from 10000 to 14000, while the sixth is
            // fixed at 1f and the first four are zero.
            var configuration = new Dictionary<int, AbilityConfiguration>() {
                {1, new AbilityConfiguration(0, 0, 0, 0, 10000, 1f) },
                {2, new AbilityConfiguration(0, 0, 0, 0, 11000, 1f) },
                {3, new AbilityConfiguration(0, 0, 0, 0, 12000, 1f) },
                {4, new AbilityConfiguration(0, 0, 0, 0, 13000, 1f) },
                {5, new AbilityConfiguration(0, 0, 0, 0, 14000, 1f) },
            };
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // GetUpgradeCosts(1, 0, 1) is, by position, gold 1, red 0, yellow 1, giving the same
            // tiers as Charge. The configuration changes only the third argument, which goes 1, 1,
            // 2, 2, 3 across keys 1 to 5.
            var nameKey = "Lockdown";
            var abilityIndex = 53;
            var iconURL = "assets://abilities-icons/lockdown";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 2, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(0, 0, 1,  0, 0, 0) },
                    {2, new AbilityConfiguration(0, 0, 1,  0, 0, 0) },
                    {3, new AbilityConfiguration(0, 0, 2,  0, 0, 0) },
                    {4, new AbilityConfiguration(0, 0, 2,  0, 0, 0) },
                    {5, new AbilityConfiguration(0, 0, 3,  0, 0, 0) },
                };
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Dispel has an icon path and costs but an empty configuration dictionary, so the
            // template is registered with no numbered entries. GetUpgradeCosts(1, 0, 1) still
            // yields four tiers of gold and yellow.
            var nameKey = "Dispel";
            var abilityIndex = 56;
            var iconURL = "assets://abilities-icons/dispel";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 2, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>();
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Reflect builds its costs before its requirements. The order of these locals has no
            // effect, because both are read only at the constructor call. GetUpgradeCosts(1f, 0f,
            // 1f, 0f, 0f) spells out all five multipliers, and the zero ones drop out, leaving
            // gold and yellow.
            var nameKey = "Reflect";
            var abilityIndex = 58;
            var iconURL = "assets://abilities-icons/reflect";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var upgradeCosts = GetUpgradeCosts(1f, 0f, 1f, 0f, 0f);
            var requirements = new AbilityResources(0, 2, 0, 0, 0, 0);
            // The first argument climbs from 1 to 5 in steps of 1, and the third goes 3, 3, 4, 4,
            // 5. This table is identical to those registered under MartyrsShield, MartyrsShieldAll
            // and ReflectAll.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(1, 0, 3, 0, 0, 0) },
                    {2, new AbilityConfiguration(2, 0, 3, 0, 0, 0) },
                    {3, new AbilityConfiguration(3, 0, 4, 0, 0, 0) },
                    {4, new AbilityConfiguration(4, 0, 4, 0, 0, 0) },
                    {5, new AbilityConfiguration(5, 0, 5, 0, 0, 0) },
                };
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Meltdown's costs come from positional gold 1, red 0.4 and yellow 0.6: 1000 gold, 4
            // red and 6 yellow at tier 1, and 80000 gold, 200 red and 300 yellow at tier 4. Only
            // the first configuration argument is non-zero, rising from 0.25 to 0.50 in uneven
            // steps of 0.05, 0.05, 0.08 and 0.07.
            var nameKey = "Meltdown";
            var abilityIndex = 61;
            var iconURL = "assets://abilities-icons/meltdown";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(1, 2, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0.4f, 0.6f);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(.25f, 0, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration(.3f, 0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(.35f, 0, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(.43f, 0, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(.50f, 0, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Engineer" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // MedicinalHerbs starts the Doctor-tagged group and is UNCOMMON and enabled.
            // GetUpgradeCosts(1, 0, 0, 1) reaches green by position, so each tier charges gold and
            // green only, for example 5000 gold and 40 green at tier 2. Its requirement is 2 in
            // the third slot.
            var nameKey = "MedicinalHerbs";
            var abilityIndex = 36;
            var iconURL = "assets://abilities-icons/MedicinalHerbs_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 2, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 0, 1);
            // Over ten keys, the first, second and fifth arguments all grow: the first from 3.5 to
            // 9, the second from 0.50 to 1.05, and the fifth from 2000 to 7500. The fifth's step
            // shrinks to 250 between keys 8, 9 and 10.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(3.5f, 0.50f, 0, 0, 2000, 0) },
                    {2, new AbilityConfiguration(4.00f, 0.60f, 0, 0, 2500, 0) },
                    {3, new AbilityConfiguration(4.50f, 0.67f, 0, 0, 3000, 0) },
                    {4, new AbilityConfiguration(5.00f, 0.75f, 0, 0, 4000, 0) },
                    {5, new AbilityConfiguration(6.00f, 0.80f, 0, 0, 5500, 0) },
                    {6, new AbilityConfiguration(6.50f, 0.85f, 0, 0, 6000, 0) },
                    {7, new AbilityConfiguration(7.00f, 0.90f, 0, 0, 6500, 0) },
                    {8, new AbilityConfiguration(7.50f, 0.94f, 0, 0, 7000, 0) },
                    {9, new AbilityConfiguration(8.00f, 0.99f, 0, 0, 7250, 0) },
                    {10,new AbilityConfiguration(9.00f, 1.05f, 0, 0, 7500, 0) },
                };
            var tags = new List<string>() { "Doctor" };
            var rarity = EquipmentRarity.UNCOMMON;
            var enabled = true;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Remedy is EXOTIC and enabled, yet it gets an empty configuration through an empty
            // collection initializer, which builds the same empty dictionary as the constructor
            // alone. Its costs match MedicinalHerbs: gold 1 and green 1.
            var nameKey = "Remedy";
            var abilityIndex = 52;
            var iconURL = "assets://abilities-icons/Remedy_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 1, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 0, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>() { };
            var tags = new List<string>() { "Doctor" };
            var rarity = EquipmentRarity.EXOTIC;
            var enabled = true;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Convert shares Remedy's requirements, costs, tag and EXOTIC rarity. Its ten-key
            // table changes only the first argument, which rises by a steady 0.2 from 0.7 to 2.5.
            var nameKey = "Convert";
            var abilityIndex = 48;
            var iconURL = "assets://abilities-icons/Convert_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 1, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 0, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(0.7f, 0, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration(0.9f, 0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(1.1f, 0, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(1.3f, 0, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(1.5f, 0, 0, 0, 0, 0) },
                    {6, new AbilityConfiguration(1.7f, 0, 0, 0, 0, 0) },
                    {7, new AbilityConfiguration(1.9f, 0, 0, 0, 0, 0) },
                    {8, new AbilityConfiguration(2.1f, 0, 0, 0, 0, 0) },
                    {9, new AbilityConfiguration(2.3f, 0, 0, 0, 0, 0) },
                    {10,new AbilityConfiguration(2.5f, 0, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Doctor" };
            var rarity = EquipmentRarity.EXOTIC;
            var enabled = true;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Dreamcatcher has a null icon and splits yellow and green at 0.5 each on top of gold
            // 1. That yields 5 of each at tier 1, 20 at tier 2, 75 at tier 3 and 250 at tier 4.
            // Its five configuration entries are identical: first argument 1 and the rest zero.
            var nameKey = "Dreamcatcher";
            var abilityIndex = 37;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 1, 1, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 0.5f, 0.5f);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(1, 0, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration(1, 0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(1, 0, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(1, 0, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(1, 0, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Doctor" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Meditate has a null icon and, like Remedy, costs gold and green. Its table moves
            // three arguments together: the first goes 0.5, 1, 2, 3, 5; the third goes 3, 4, 4, 5,
            // 5; and the sixth rises by 0.1 from 0.5 to 0.9.
            var nameKey = "Meditate";
            var abilityIndex = 38;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 1, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 0, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(0.5f, 0, 3, 0, 0, 0.5f) },
                    {2, new AbilityConfiguration(1, 0, 4, 0, 0, 0.6f) },
                    {3, new AbilityConfiguration(2, 0, 4, 0, 0, 0.7f) },
                    {4, new AbilityConfiguration(3, 0, 5, 0, 0, 0.8f) },
                    {5, new AbilityConfiguration(5, 0, 5, 0, 0, 0.9f) },
                };
            var tags = new List<string>() { "Doctor" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // SpiritAnimal passes four positional multipliers: gold 2, red 0.4, yellow 0.4 and
            // green 1.2. Tier 1 therefore costs 2000 gold, 4 red, 4 yellow and 12 green, and tier
            // 4 costs 160000 gold, 200 red, 200 yellow and 600 green. Its requirements span three
            // slots, at 1, 1 and 3.
            var nameKey = "SpiritAnimal";
            var abilityIndex = 2;
            var iconURL = "assets://abilities-icons/spirit_animal";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(1, 1, 3, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(2f, 0.4f, 0.4f, 1.2f);
            // The first argument rises by 0.25 from 2 to 3. The second rises by 0.02 per key from
            // 0.10 to 0.16, then jumps by 0.04 to 0.20 at key 5.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(2f, 0.10f, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration(2.25f, 0.12f, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(2.5f, 0.14f, 0,  0, 0, 0) },
                    {4, new AbilityConfiguration(2.75f, 0.16f, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(3f, 0.20f, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Doctor" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Reclamation is the only enabled COMMON Doctor entry. It needs 3 in the third
            // requirement slot and costs gold and green.
            var nameKey = "Reclamation";
            var abilityIndex = 51;
            var iconURL = "assets://abilities-icons/Reclamation_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 3, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 0, 1);
            // Over ten keys, the first argument goes from 0.30 to 0.95 in 0.05 steps, except for
            // 0.15 jumps into keys 8 and 10. The third argument goes from 3 to 7.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(0.30f, 0, 3,  0, 0, 0) },
                    {2, new AbilityConfiguration(0.35f, 0, 3,  0, 0, 0) },
                    {3, new AbilityConfiguration(0.40f, 0, 4,  0, 0, 0) },
                    {4, new AbilityConfiguration(0.45f, 0, 4,  0, 0, 0) },
                    {5, new AbilityConfiguration(0.50f, 0, 5,  0, 0, 0) },
                    {6, new AbilityConfiguration(0.55f, 0, 5,  0, 0, 0) },
                    {7, new AbilityConfiguration(0.60f, 0, 5,  0, 0, 0) },
                    {8, new AbilityConfiguration(0.75f, 0, 6,  0, 0, 0) },
                    {9, new AbilityConfiguration(0.80f, 0, 6,  0, 0, 0) },
                    {10,new AbilityConfiguration(0.95f, 0, 7,  0, 0, 0) },
                };
            var tags = new List<string>() { "Doctor" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = true;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // TheStare shares Dreamcatcher's requirements and cost multipliers. In its table only
            // the third argument changes, going 1, 2, 2, 2, 3, while the fourth is fixed at 1.
            var nameKey = "TheStare";
            var abilityIndex = 54;
            var iconURL = "assets://abilities-icons/the_stare";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 1, 1, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 0.5f, 0.5f);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 0,  0, 1,  1, 0, 0) },
                    {2, new AbilityConfiguration( 0,  0, 2,  1, 0, 0) },
                    {3, new AbilityConfiguration( 0,  0, 2,  1, 0, 0) },
                    {4, new AbilityConfiguration( 0,  0, 2,  1, 0, 0) },
                    {5, new AbilityConfiguration( 0,  0, 3,  1, 0, 0) },
                };
            var tags = new List<string>() { "Doctor" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // MartyrsShield needs 2 in the third slot and costs gold and green. Its configuration
            // is the same five-row table Reflect uses.
            var nameKey = "MartyrsShield";
            var abilityIndex = 57;
            var iconURL = "assets://abilities-icons/martyrs_shield";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 2, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 0, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 1,  0, 3,  0, 0, 0) },
                    {2, new AbilityConfiguration( 2,  0, 3,  0, 0, 0) },
                    {3, new AbilityConfiguration( 3,  0, 4,  0, 0, 0) },
                    {4, new AbilityConfiguration( 4,  0, 4,  0, 0, 0) },
                    {5, new AbilityConfiguration( 5,  0, 5,  0, 0, 0) },
                };
            var tags = new List<string>() { "Doctor" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // ChargedShot begins the Agent-tagged group. GetUpgradeCosts(1, 1) sets gold and red,
            // giving 1000 gold with 10 red at tier 1, up to 80000 gold with 500 red at tier 4. Its
            // only requirement is 2 in the first slot.
            var nameKey = "ChargedShot";
            var abilityIndex = 39;
            var iconURL = "assets://abilities-icons/Charged_shot_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(2, 0, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 1);
            // Only the first argument is set. It rises by 0.5 per key from 3 at key 1 to 7 at key
            // 9, then by 1.5 to 8.5 at key 10.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(3, 0, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration(3.5f, 0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(4, 0, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(4.5f, 0, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(5, 0, 0, 0, 0, 0) },
                    {6, new AbilityConfiguration(5.5f, 0, 0, 0, 0, 0) },
                    {7, new AbilityConfiguration(6, 0, 0, 0, 0, 0) },
                    {8, new AbilityConfiguration(6.5f, 0, 0, 0, 0, 0) },
                    {9, new AbilityConfiguration(7, 0, 0, 0, 0, 0) },
                    {10,new AbilityConfiguration(8.5f, 0, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Agent" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = true;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // OverloadBeam is EXOTIC and enabled. Gold and red multipliers of 1.5 give tier costs
            // of 1500 gold and 15 red, 7500 and 60, 37500 and 225, then 120000 and 750.
            var nameKey = "OverloadBeam";
            var abilityIndex = 59;
            var iconURL = "assets://abilities-icons/Overload_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(3, 0, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1.5f, 1.5f);
            // The first argument is fixed at 1.50 for all ten keys, while the second rises by 0.25
            // from 0.5 to 2.75.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 1.50f, 0.500f, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration( 1.50f, 0.750f, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration( 1.50f, 1.000f, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration( 1.50f, 1.250f, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration( 1.50f, 1.500f, 0, 0, 0, 0) },
                    {6, new AbilityConfiguration( 1.50f, 1.750f, 0, 0, 0, 0) },
                    {7, new AbilityConfiguration( 1.50f, 2.000f, 0, 0, 0, 0) },
                    {8, new AbilityConfiguration( 1.50f, 2.250f, 0, 0, 0, 0) },
                    {9, new AbilityConfiguration( 1.50f, 2.500f, 0, 0, 0, 0) },
                    {10,new AbilityConfiguration( 1.50f, 2.750f, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Agent" };
            var rarity = EquipmentRarity.EXOTIC;
            var enabled = true;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Cut needs only 1 in the first slot and costs gold and red. Its table raises the
            // first argument by 0.5 from 1.0 to 3.0 and the second by 0.1 from 1.0 to 1.4, while
            // the third goes 1, 2, 2, 2, 3.
            var nameKey = "Cut";
            var abilityIndex = 60;
            var iconURL = "assets://abilities-icons/cut";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(1, 0, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 1.0f, 1.0f, 1, 0, 0, 0) },
                    {2, new AbilityConfiguration( 1.5f, 1.1f, 2, 0, 0, 0) },
                    {3, new AbilityConfiguration( 2.0f, 1.2f, 2, 0, 0, 0) },
                    {4, new AbilityConfiguration( 2.5f, 1.3f, 2, 0, 0, 0) },
                    {5, new AbilityConfiguration( 3.0f, 1.4f, 3, 0, 0, 0) },
                };
            var tags = new List<string>() { "Agent" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Multishot is UNCOMMON and enabled, with the same gold-and-red costs as ChargedShot.
            // It needs 3 in the first slot, and its ten-key table raises only the first argument,
            // by 0.25 from 1.0 to 3.25.
            var nameKey = "Multishot";
            var abilityIndex = 40;
            var iconURL = "assets://abilities-icons/MultiShot_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(3, 0, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(1.0f, 0, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration(1.25f, 0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(1.5f, 0, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(1.75f, 0, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(2.0f, 0, 0, 0, 0, 0) },
                    {6, new AbilityConfiguration(2.25f, 0, 0, 0, 0, 0) },
                    {7, new AbilityConfiguration(2.5f, 0, 0, 0, 0, 0) },
                    {8, new AbilityConfiguration(2.75f, 0, 0, 0, 0, 0) },
                    {9, new AbilityConfiguration(3.0f, 0, 0, 0, 0, 0) },
                    {10,new AbilityConfiguration(3.25f, 0, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Agent" };
            var rarity = EquipmentRarity.UNCOMMON;
            var enabled = true;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Hawkeye has a null icon and the same table shape as DefenseDrone: only the fifth and
            // sixth arguments vary. The fifth rises by 5000 from 15000 to 35000, and the sixth by
            // 50 from 50 to 250.
            var nameKey = "Hawkeye";
            var abilityIndex = 41;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(1, 0, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 0,  0, 0, 0, 15000, 50) },
                    {2, new AbilityConfiguration( 0,  0, 0, 0, 20000, 100) },
                    {3, new AbilityConfiguration( 0,  0, 0, 0, 25000, 150) },
                    {4, new AbilityConfiguration( 0,  0, 0, 0, 30000, 200) },
                    {5, new AbilityConfiguration( 0,  0, 0, 0, 35000, 250) },
                };
            var tags = new List<string>() { "Agent" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // AerialStrike is the only MYTHICAL entry, so GetByRarity(EquipmentRarity.MYTHICAL)
            // returns a list holding just this template. It requires 3 and 2 in the first two
            // slots. Costs use gold 2, red 1.2 and yellow 0.8, giving 2000 gold, 12 red and 8
            // yellow at tier 1, and 160000 gold, 600 red and 400 yellow at tier 4.
            var nameKey = "AerialStrike";
            var abilityIndex = 3;
            var iconURL = "assets://abilities-icons/AerialStrike_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(3, 2, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(2, 1.2f, 0.8f);
            // Across ten keys the first argument rises by exactly 1 each time, from 4f to 13f, and
            // every other argument is zero.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(4f, 0, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration(5f, 0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(6f, 0, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(7f, 0, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(8f, 0, 0, 0, 0, 0) },
                    {6, new AbilityConfiguration(9f, 0, 0, 0, 0, 0) },
                    {7, new AbilityConfiguration(10f, 0, 0, 0, 0, 0) },
                    {8, new AbilityConfiguration(11f, 0, 0, 0, 0, 0) },
                    {9, new AbilityConfiguration(12f, 0, 0, 0, 0, 0) },
                    {10,new AbilityConfiguration(13f, 0, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Agent" };
            var rarity = EquipmentRarity.MYTHICAL;
            var enabled = true;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));

        }

        {
            // AdrenalineShot costs gold plus red and green at 0.5, skipping yellow, so tier 2
            // charges 5000 gold, 20 red and 20 green. Its table raises the first argument by 0.1
            // from 0.2 to 0.6. The fifth rises by 5000 from 25000 to 40000, then by 20000 to 60000
            // at key 5.
            var nameKey = "AdrenalineShot";
            var abilityIndex = 50;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(1, 0, 1, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0.5f, 0, 0.5f);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 0.2f,0, 0, 0, 25000, 0) },
                    {2, new AbilityConfiguration( 0.3f,0, 0, 0, 30000, 0) },
                    {3, new AbilityConfiguration( 0.4f,0, 0, 0, 35000, 0) },
                    {4, new AbilityConfiguration( 0.5f,0, 0, 0, 40000, 0) },
                    {5, new AbilityConfiguration( 0.6f,0, 0, 0, 60000, 0) },
                };
            var tags = new List<string>() { "Agent" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Mark holds the fifth argument at 60000 for all five keys and raises only the sixth,
            // by 50 from 50 to 250. Costs are gold and red.
            var nameKey = "Mark";
            var abilityIndex = 55;
            var iconURL = "assets://abilities-icons/mark";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(1, 0, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 0,  0, 0, 0, 60000, 50) },
                    {2, new AbilityConfiguration( 0,  0, 0, 0, 60000, 100) },
                    {3, new AbilityConfiguration( 0,  0, 0, 0, 60000, 150) },
                    {4, new AbilityConfiguration( 0,  0, 0, 0, 60000, 200) },
                    {5, new AbilityConfiguration( 0,  0, 0, 0, 60000, 250) },
                };
            var tags = new List<string>() { "Agent" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Gamble is the only entry whose requirement sits in the sixth AbilityResources slot,
            // a count of 3. GetUpgradeCosts(1, 1, 1, 1) charges gold plus equal red, yellow and
            // green, for example 1000 gold and 10 of each at tier 1.
            var nameKey = "Gamble";
            var abilityIndex = 62;
            var iconURL = "assets://abilities-icons/gamble";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 0, 0, 0, 3);
            var upgradeCosts = GetUpgradeCosts(1, 1, 1, 1);
            // Two first arguments are written as divisions: 5.0f / 200f is 0.025 and 12.0f / 100f
            // is 0.12. The row values therefore run 0.025, 0.054, 0.085, 0.12, 0.16.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 5.0f / 200f,  0, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration( 0.054f,  0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration( 0.085f,  0, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(12.0f / 100f,  0, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration( 0.16f,  0, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Agent" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // SmallDynamiteStick opens the Miner-tagged entries; it is UNCOMMON and disabled, and
            // needs 2 in the fourth slot. The named blue multiplier of 1 adds blue as the only
            // colour beside gold, from 10 at tier 1 up to 500 at tier 4. Its table copies
            // ChargedShot's first five values, 3 to 5.
            var nameKey = "SmallDynamiteStick";
            var abilityIndex = 65;
            var iconURL = "assets://abilities-icons/Charged_shot_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 0, 2, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, blue: 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(3, 0, 0, 0,  0, 0) },
                    {2, new AbilityConfiguration(3.5f, 0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(4, 0, 0, 0,0  , 0) },
                    {4, new AbilityConfiguration(4.5f, 0, 0, 0,  0, 0) },
                    {5, new AbilityConfiguration(5, 0, 0, 0, 0, 0) },
                };
            var tags = new List<string>() { "Miner" };
            var rarity = EquipmentRarity.UNCOMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity, enabled, 1));
        }

        {
            // Headlight names all four colour multipliers, with zero for red and green, so each
            // tier lists gold, yellow, then blue, for example 25000 gold, 150 yellow and 150 blue
            // at tier 3. Its first and second arguments rise together by 0.1 from 0.5 to 0.9,
            // while the third stays at 5.
            var nameKey = "Headlight";
            var abilityIndex = 66;
            var iconURL = "assets://abilities-icons/Overload_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 1, 0, 1, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, red: 0, yellow: 1, green: 0, blue: 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(.5f,.5f,  5, 0, 0, 0) },
                    {2, new AbilityConfiguration(.6f,.6f, 5, 0, 0, 0) },
                    {3, new AbilityConfiguration(.7f,.7f, 5, 0, 0, 0) },
                    {4, new AbilityConfiguration(.8f,.8f, 5, 0, 0, 0) },
                    {5, new AbilityConfiguration(.9f,.9f, 5, 0, 0, 0) },
                };
            var tags = new List<string>() { "Miner" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // CorrosiveAcid's blue multiplier of 1.5 produces 15, 60, 225 and 750 blue across the
            // tiers, alongside gold and yellow. The first argument is fixed at 3 and the fifth at
            // 6000. The second rises from 0.5 to 1, and the sixth from 10 to 25 in uneven steps.
            var nameKey = "CorrosiveAcid";
            var abilityIndex = 67;
            var iconURL = "assets://abilities-icons/Overload_icon";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 1, 0, 2, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, red: 0, yellow: 1, green: 0, blue: 1.5f);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(3, .5f,  0, 0, 6000, 10) },
                    {2, new AbilityConfiguration(3, .6f, 0, 0, 6000, 14) },
                    {3, new AbilityConfiguration(3, .7f, 0, 0, 6000, 17) },
                    {4, new AbilityConfiguration(3, .85f, 0, 0, 6000, 21) },
                    {5, new AbilityConfiguration(3, 1f, 0, 0, 6000, 25) },
                };
            var tags = new List<string>() { "Miner" };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // AutoAttack starts a group of entries with no class tags and a negative abilityIndex.
            // It bypasses GetUpgradeCosts and builds its cost table by hand. Its requirements are
            // all zero and its configuration is empty.
            var nameKey = "AutoAttack";
            var abilityIndex = -4;
            var iconURL = "assets://abilities-icons/Attack";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 0, 0, 0, 0);
            // The single tier under key 1 holds one ResourceCost of GREEN 10 and no gold. Keys 2
            // to 4, present in every GetUpgradeCosts result, are absent here.
            var upgradeCosts = new Dictionary<int, List<ResourceCost>>() {
                {1, new List<ResourceCost>(){ new ResourceCost( ResourceType.GREEN, 10 ) } }
            };

            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                };
            var tags = new List<string>();
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Defend matches AutoAttack in every value except its key and icon path, including the
            // hand-built one-tier cost of 10 green.
            var nameKey = "Defend";
            var abilityIndex = -4;
            var iconURL = "assets://abilities-icons/Defend";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 0, 0, 0, 0);
            var upgradeCosts = new Dictionary<int, List<ResourceCost>>() {
                {1, new List<ResourceCost>(){ new ResourceCost( ResourceType.GREEN, 10 ) } }
            };
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                };
            var tags = new List<string>();
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Repair declares its empty tags list first; where that local sits has no effect. Its
            // requirement is 10 in the third slot, the largest single requirement in the
            // catalogue, and it costs gold and green. The first configuration argument goes 2, 5,
            // 8, 9, 12.
            var tags = new List<string>() { };
            var nameKey = "Repair";
            var abilityIndex = -1;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 10, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 0, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(2, 0, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration(5, 0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(8, 0, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(9, 0, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(12, 0, 0, 0, 0, 0) },
                };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            var tags = new List<string>() { };
            var nameKey = "Detonate";
            var abilityIndex = -2;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(2, 0, 0, 0, 0, 0);
            // The named arguments are written out of parameter order (blue, red, green), but C#
            // binds them by name. This call is therefore gold 1 and red 1, with blue and green
            // skipped, giving the same tiers as ChargedShot.
            var upgradeCosts = GetUpgradeCosts(1, blue: 0, red: 1, green: 0);
            // Only the first argument is set, rising 5, 7, 9, 12, 15 across keys 1 to 5.
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 5,  0, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration( 7,  0, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration( 9,  0, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(12,  0, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(15,  0, 0, 0, 0, 0) },
                };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }


        {
            // Taunt, like AutoAttack and Defend, has a hand-built one-tier cost of 10 green and an
            // empty configuration, but it requires 2 in the second slot.
            var tags = new List<string>() { };
            var nameKey = "Taunt";
            var abilityIndex = -3;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 2, 0, 0, 0, 0);
            var upgradeCosts = new Dictionary<int, List<ResourceCost>>() {
                {1, new List<ResourceCost>(){ new ResourceCost( ResourceType.GREEN, 10 ) } }
            };
            var configuration = new Dictionary<int, AbilityConfiguration>
            {
            };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Haste charges gold and yellow through the positional (1, 0, 1) call. Its first
            // argument rises by 0.05 from 0.2 to 0.4, and its fifth from 3000 to 5000 in steps of
            // 300, 300, 400, then 1000.
            var tags = new List<string>() { };
            var nameKey = "Haste";
            var abilityIndex = -4;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 2, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 1);
            var configuration = new Dictionary<int, AbilityConfiguration>
            {
                {1, new AbilityConfiguration(.2f,  0, 0, 0, 3000, 0) },
                {2, new AbilityConfiguration(.25f, 0, 0, 0, 3300, 0) },
                {3, new AbilityConfiguration(.3f,  0, 0, 0, 3600, 0) },
                {4, new AbilityConfiguration(.35f, 0, 0, 0, 4000, 0) },
                {5, new AbilityConfiguration(.4f,  0, 0, 0, 5000, 0) },
            };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // MartyrsShieldAll reuses MartyrsShield's icon path and configuration table. It
            // doubles the requirement to 4 in the third slot and the green multiplier to 2, giving
            // 20, 80, 300 and 1000 green across the tiers.
            var tags = new List<string>() { };
            var nameKey = "MartyrsShieldAll";
            var abilityIndex = -5;
            var iconURL = "assets://abilities-icons/martyrs_shield";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 0, 4, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0f, 0f, 2);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 1,  0, 3,  0, 0, 0) },
                    {2, new AbilityConfiguration( 2,  0, 3,  0, 0, 0) },
                    {3, new AbilityConfiguration( 3,  0, 4,  0, 0, 0) },
                    {4, new AbilityConfiguration( 4,  0, 4,  0, 0, 0) },
                    {5, new AbilityConfiguration( 5,  0, 5,  0, 0, 0) },
                };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // ReflectAll likewise pairs Reflect's icon and table with doubled figures: 4 in the
            // second requirement slot and yellow 2, so tier 4 costs 80000 gold and 1000 yellow.
            var tags = new List<string>() { };
            var nameKey = "ReflectAll";
            var abilityIndex = -6;
            var iconURL = "assets://abilities-icons/reflect";
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 4, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 2);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration( 1,  0, 3, 0, 0, 0) },
                    {2, new AbilityConfiguration( 2,  0, 3, 0, 0, 0) },
                    {3, new AbilityConfiguration( 3,  0, 4, 0, 0, 0) },
                    {4, new AbilityConfiguration( 4,  0, 4, 0, 0, 0) },
                    {5, new AbilityConfiguration( 5,  0, 5, 0, 0, 0) },
                };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // ConcussionPunch and the four untagged entries after it through SystemOverclock share
            // a requirement of 4 in the second slot and the gold 1, yellow 2 cost shape. Here the
            // first argument is held at 1, while the second climbs by 0.05 from 0.2 to 0.4.
            var tags = new List<string>() { };
            var nameKey = "ConcussionPunch";
            var abilityIndex = -7;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 4, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 2);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(1, .2f,  0, 0, 0, 0) },
                    {2, new AbilityConfiguration(1, .25f, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(1, .3f,  0, 0, 0, 0) },
                    {4, new AbilityConfiguration(1, .35f, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(1, .40f, 0, 0, 0, 0) },
                };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // Punch's table raises only the first argument, by 1 from 3 to 7.
            var tags = new List<string>() { };
            var nameKey = "Punch";
            var abilityIndex = -8;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 4, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 2);
            // The explicit parameterless constructor call before the initializer builds the same
            // kind of dictionary as the blocks that omit the parentheses.
            var configuration = new Dictionary<int, AbilityConfiguration>()
                {
                    { 1, new AbilityConfiguration(3, 0, 0, 0, 0, 0) },
                    { 2, new AbilityConfiguration(4, 0, 0, 0, 0, 0) },
                    { 3, new AbilityConfiguration(5, 0, 0, 0, 0, 0) },
                    { 4, new AbilityConfiguration(6, 0, 0, 0, 0, 0) },
                    { 5, new AbilityConfiguration(7, 0, 0, 0, 0, 0) },
                };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;

            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // The second argument stays at 0.2 while the first rises by 0.5 from 1.5 to 3.5.
            var tags = new List<string>() { };
            var nameKey = "PsychicExplosion";
            var abilityIndex = -9;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 4, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 2);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(1.5f, .2f, 0, 0, 0, 0) },
                    {2, new AbilityConfiguration(2, .2f, 0, 0, 0, 0) },
                    {3, new AbilityConfiguration(2.5f, .2f, 0, 0, 0, 0) },
                    {4, new AbilityConfiguration(3, .2f, 0, 0, 0, 0) },
                    {5, new AbilityConfiguration(3.5f, .2f, 0, 0, 0, 0) },
                };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // LaserPunch holds the second argument at 2 and the fifth at 60000, while the first
            // rises by 0.5 from 1.5 to 3.5. The same table reappears under DecayLaser.
            var tags = new List<string>() { };
            var nameKey = "LaserPunch";
            var abilityIndex = -10;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 4, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 2);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(1.5f, 2, 0, 0, 60000, 0) },
                    {2, new AbilityConfiguration(2, 2, 0, 0, 60000, 0) },
                    {3, new AbilityConfiguration(2.5f, 2, 0, 0, 60000, 0) },
                    {4, new AbilityConfiguration(3, 2, 0, 0, 60000, 0) },
                    {5, new AbilityConfiguration(3.5f, 2 ,0, 0, 60000, 0) },
                };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;
            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // The first argument is fixed at 1 and the fifth at 60000, while the second counts up
            // from 1 to 5, so each row's second value equals its key.
            var tags = new List<string>() { };
            var nameKey = "SystemOverclock";
            var abilityIndex = -11;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 4, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0, 2);
            var configuration = new Dictionary<int, AbilityConfiguration>
                {
                    {1, new AbilityConfiguration(1, 1, 0, 0, 60000, 0) },
                    {2, new AbilityConfiguration(1, 2, 0, 0, 60000, 0) },
                    {3, new AbilityConfiguration(1, 3, 0, 0, 60000, 0) },
                    {4, new AbilityConfiguration(1, 4, 0, 0, 60000, 0) },
                    {5, new AbilityConfiguration(1, 5 ,0, 0, 60000, 0) },
                };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;


            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }

        {
            // DecayLaser is the last entry. It needs 1 in the second slot, writes its gold 1,
            // yellow 2 costs with all float literals, and copies LaserPunch's configuration table.
            // Registering it completes LoadFromCode, and with it the constructor.
            var tags = new List<string>() { };
            var nameKey = "DecayLaser";
            var abilityIndex = -12;
            string iconURL = null;
            var unlockSpanLength = 0;
            var maxUnlockPercent = 0;
            var healthPercent = 0;
            var requirements = new AbilityResources(0, 1, 0, 0, 0, 0);
            var upgradeCosts = GetUpgradeCosts(1, 0f, 2f, 0f, 0f);
            var configuration = new Dictionary<int, AbilityConfiguration>
            {
                {1, new AbilityConfiguration(1.5f, 2, 0, 0, 60000, 0) },
                {2, new AbilityConfiguration(2, 2, 0, 0, 60000, 0) },
                {3, new AbilityConfiguration(2.5f, 2, 0, 0, 60000, 0) },
                {4, new AbilityConfiguration(3, 2, 0, 0, 60000, 0) },
                {5, new AbilityConfiguration(3.5f, 2 ,0, 0, 60000, 0) },
            };
            var rarity = EquipmentRarity.COMMON;
            var enabled = false;
            Add(new ActiveAbilityTemplate(
                nameKey, abilityIndex, iconURL,
                unlockSpanLength, maxUnlockPercent, healthPercent,
                requirements, upgradeCosts,
                configuration,
                tags,
                rarity,
                enabled, 1));
        }
    }

    /// <summary>
    /// Builds the cost table shared by most entries: four tiers, keys 1 to 4, each a list of
    /// ResourceCost. Each tier's gold is its gold base times the gold multiplier, and each colour's
    /// amount is its resource base times that colour's multiplier, rounded to the nearest int. The
    /// defaults leave gold at 1 and every colour at 0, so GetUpgradeCosts() alone charges gold
    /// only: 1000, 5000, 25000 and 80000.
    /// </summary>
    Dictionary<int, List<ResourceCost>> GetUpgradeCosts(float gold = 1, float red = 0, float yellow = 0, float green = 0, float blue = 0)
    {
        var costs = new Dictionary<int, List<ResourceCost>>();

        // Gold bases for tiers 1 to 4, in the order the lists are stored under keys 1, 2, 3 and 4.
        var lv2_5 = 1000;
        var lv5_10 = 5000;
        var lv10_15 = 25000;
        var lv15_20 = 80000;

        // Colour bases for the same four tiers, shared by red, yellow, green and blue. A
        // multiplier of 0.5 gives 5, 20, 75 and 250.
        var lv2_5_resource = 10;
        var lv5_10_resource = 40;
        var lv10_15_resource = 150;
        var lv15_20_resource = 500;

        // One list per tier, filled by the checks below in a fixed order, so a list always reads
        // gold, red, yellow, green, blue, skipping any resource whose multiplier is not above
        // zero. If every multiplier is zero or negative, all four lists stay empty but are still
        // stored.
        var lv2_5_costs = new List<ResourceCost>();
        var lv5_10_costs = new List<ResourceCost>();
        var lv10_15_costs = new List<ResourceCost>();
        var lv15_20_costs = new List<ResourceCost>();
        // A gold multiplier of zero or less leaves gold out of every tier instead of adding a zero
        // cost. The colour checks below follow the same rule.
        if (gold > 0)
        {
            // The int base times the float multiplier is computed in float, for example 25000 *
            // 1.5f is 37500. Mathf.RoundToInt then rounds to the nearest int, with halves going to
            // the even neighbour, so a product of 12.5 would become 12.
            lv2_5_costs.Add(new ResourceCost(ResourceType.GOLD, Mathf.RoundToInt(lv2_5 * gold)));
            lv5_10_costs.Add(new ResourceCost(ResourceType.GOLD, Mathf.RoundToInt(lv5_10 * gold)));
            lv10_15_costs.Add(new ResourceCost(ResourceType.GOLD, Mathf.RoundToInt(lv10_15 * gold)));
            lv15_20_costs.Add(new ResourceCost(ResourceType.GOLD, Mathf.RoundToInt(lv15_20 * gold)));
        }
        if (red > 0)
        {
            lv2_5_costs.Add(new ResourceCost(ResourceType.RED, Mathf.RoundToInt(lv2_5_resource * red)));
            lv5_10_costs.Add(new ResourceCost(ResourceType.RED, Mathf.RoundToInt(lv5_10_resource * red)));
            lv10_15_costs.Add(new ResourceCost(ResourceType.RED, Mathf.RoundToInt(lv10_15_resource * red)));
            lv15_20_costs.Add(new ResourceCost(ResourceType.RED, Mathf.RoundToInt(lv15_20_resource * red)));
        }
        if (yellow > 0)
        {
            lv2_5_costs.Add(new ResourceCost(ResourceType.YELLOW, Mathf.RoundToInt(lv2_5_resource * yellow)));
            lv5_10_costs.Add(new ResourceCost(ResourceType.YELLOW, Mathf.RoundToInt(lv5_10_resource * yellow)));
            lv10_15_costs.Add(new ResourceCost(ResourceType.YELLOW, Mathf.RoundToInt(lv10_15_resource * yellow)));
            lv15_20_costs.Add(new ResourceCost(ResourceType.YELLOW, Mathf.RoundToInt(lv15_20_resource * yellow)));
        }
        if (green > 0)
        {
            lv2_5_costs.Add(new ResourceCost(ResourceType.GREEN, Mathf.RoundToInt(lv2_5_resource * green)));
            lv5_10_costs.Add(new ResourceCost(ResourceType.GREEN, Mathf.RoundToInt(lv5_10_resource * green)));
            lv10_15_costs.Add(new ResourceCost(ResourceType.GREEN, Mathf.RoundToInt(lv10_15_resource * green)));
            lv15_20_costs.Add(new ResourceCost(ResourceType.GREEN, Mathf.RoundToInt(lv15_20_resource * green)));
        }
        if (blue > 0)
        {
            lv2_5_costs.Add(new ResourceCost(ResourceType.BLUE, Mathf.RoundToInt(lv2_5_resource * blue)));
            lv5_10_costs.Add(new ResourceCost(ResourceType.BLUE, Mathf.RoundToInt(lv5_10_resource * blue)));
            lv10_15_costs.Add(new ResourceCost(ResourceType.BLUE, Mathf.RoundToInt(lv10_15_resource * blue)));
            lv15_20_costs.Add(new ResourceCost(ResourceType.BLUE, Mathf.RoundToInt(lv15_20_resource * blue)));
        }

        // The keys are always exactly 1 to 4, so the table has no entry for key 0 or 5.
        // Dictionary.Add cannot meet a duplicate here, because costs is new and each key is added
        // once.
        costs.Add(1, lv2_5_costs);
        costs.Add(2, lv5_10_costs);
        costs.Add(3, lv10_15_costs);
        costs.Add(4, lv15_20_costs);
        // Each call returns a new dictionary with new lists, so no two templates share a cost
        // list, even when their multipliers match.
        return costs;
    }
}
