/*
 * Base data for an owned equipment item: name key, nonzero ID, rank and level, base and per-level
 * stats, rarity, icon and prefab names, and an optional passive ability. Saved state is guarded by
 * a hash. SetHash stores a value from CalculateHash, ToJSON throws InvalidHashException when a
 * recomputed hash differs, and LevelUp refreshes the stored hash only if it matched beforehand.
 * Upgrade costs and destroy refunds are empty here and supplied by overrides such as Weapon's,
 * which also extends GetDataToHash.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using SimpleJSON;

public class Equipment : IRequiresAssetBundles, ISerializable, ISignable
{
    protected Stats Stats;
    protected Stats StatsPerLevel;
    protected string NameKey;
    protected int ID;
    protected int Level = 1;
    protected int Rank = 1;
    public bool IsNew { get; set; }
    protected PassiveAbility PassiveAbility;
    protected EquipmentRarity Rarity;
    protected string IconName;
    protected string PrefabName;

    /// <summary>
    /// Unset until SetHash is called; ToJSON compares it with a fresh CalculateHash before writing
    /// anything.
    /// </summary>
    private string Hash;

    public Equipment(string nameKey, string iconName, string prefabName, Stats stats, Stats statsPerLevel, EquipmentRarity rarity = EquipmentRarity.COMMON, int rank = 1, PassiveAbility passiveAbility = null, int id=0)
    {
        if (id == 0)
        {
            throw new ArgumentOutOfRangeException("id", "id must not be 0");
        }
        this.NameKey = nameKey;
        this.IconName = iconName;
        this.PrefabName = prefabName;
        this.Stats = stats;
        this.ID = id;
        this.Rarity = rarity;
        this.StatsPerLevel = statsPerLevel;
        this.PassiveAbility = passiveAbility;
        this.Rank = rank;
    }

    /// <summary>
    /// Overlays saved name key, ID, level, rank and optional isNew onto an already built item;
    /// stats, rarity, icons and passive ability stay as constructed.
    /// </summary>
    public void LoadValuesFromJSON(JSONNode json)
    {
        NameKey = json["nameKey"];
        ID = json["id"].AsInt;
        Level = json["level"].AsInt;
        if (json["isNew"] != null)
        {
            IsNew = json["isNew"].AsBool;
        }
        Rank = json["rank"].AsInt;
    }

    public virtual JSONNode ToJSON()
    {
        // Because the check comes first, an item whose name, ID or stats changed since the last
        // SetHash cannot be saved.
        if (CalculateHash() != Hash)
        {
            throw new InvalidHashException();
        }
        JSONNode data = new JSONClass();

        data["nameKey"] = NameKey;
        data["rank"].AsInt = Rank;
        data["id"].AsInt = ID;
        data["level"].AsInt = Level;
        if (IsNew)
        {
            data["isNew"].AsBool = true;
        }
        return data;
    }

    public bool LevelUp()
    {
        if (CanLevelUp() && CanAffordUpgrade())
        {
            // Records whether the hash matched before the change, and refreshes it afterwards only
            // in that case, so a mismatched hash stays mismatched and ToJSON keeps refusing the
            // item.
            bool disableAddingItemsHash = CalculateHash() == Hash;
            List<ResourceCost> resourceCosts = GetResourceCosts();
            foreach (ResourceCost resourceCost in resourceCosts)
            {
                GameLogic.Instance.Player.AddResources(resourceCost.GetResourceType(), -resourceCost.GetAmount());
            }
            Level++;
            Analytics.Instance.GenericSendEvent("Loadout", "EnhanceWeapon", NameKey, Level, true);
            if (disableAddingItemsHash)
            {
                SetHash(CalculateHash());
            }
            return true;
        }
        return false;
    }

    public bool CanAffordUpgrade()
    {
        List<ResourceCost> resourceCosts = GetResourceCosts();
        return Player.Instance.HasResources(resourceCosts);
    }

    public float GetStat(Stat stat)
    {
        // Stats grow linearly from level 1: base 10 with 2 per level gives 10 + 3 * 2 = 16 at
        // level 4.
        return Stats.Get(stat) + (Level - 1) * StatsPerLevel.Get(stat);
    }

    public float GetStatPerLevel(Stat stat)
    {
        return StatsPerLevel.Get(stat);
    }

    public Stats GetBaseStats()
    {
        return this.Stats;
    }

    public Stats GetStatsPerLevel()
    {
        return this.StatsPerLevel;
    }

    public bool HasStat(Stat stat)
    {
        return Stats.Has(stat);
    }

    public void SetStats(Stats stats)
    {
        this.Stats = stats;
    }

    public string GetName()
    {
        return TextManager.GetText(NameKey);
    }

    public string GetNameKey()
    {
        return NameKey;
    }

    public int GetID()
    {
        return ID;
    }

    public void SetID(int id)
    {
        ID = id;
    }

    public string GetIconName()
    {
        return IconName;
    }

    public string GetPrefabName()
    {
        return PrefabName;
    }

    public EquipmentRarity GetRarity()
    {
        return Rarity;
    }

    public PassiveAbility GetPassiveAbility()
    {
        return this.PassiveAbility;
    }

    public void SetSpecialAbility(PassiveAbility specialAbility)
    {
        this.PassiveAbility = specialAbility;
    }

    public int GetLevel()
    {
        return Level;
    }

    public int GetRank()
    {
        return Rank;
    }

    public void SetRank(int rank)
    {
        Rank = rank;
    }

    public void RankUp()
    {
        Rank++;
    }

    public bool HasReachedMaxRank()
    {
        return Rank >= 10;
    }

    public bool CanLevelUp()
    {
        // Level may rise up to the rank but never past 10, e.g. rank 4 stops levelling at level 4.
        return (Level < 10) && (Level < Rank);
    }

    /// <summary>
    /// Base items cost nothing to upgrade; subclasses supply the real table.
    /// </summary>
    public virtual List<ResourceCost> GetResourceCosts()
    {
        return new List<ResourceCost>();
    }

    public virtual Dictionary<ResourceType, float> GetDestroyRefunds()
    {
        return new Dictionary<ResourceType, float>();
    }

    public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
    {
        requiredAssetBundles.AddAsset(GetIconName());
        requiredAssetBundles.AddAsset(GetPrefabName());

        var passiveAbility = GetPassiveAbility();
        requiredAssetBundles.AddRequiredAssetBundles(passiveAbility);
        // Also adds the bundles of whichever hero the player has this item on.
        Hero heroWithEquipment = Player.Instance.GetHeroUsingEquipment(this);
        requiredAssetBundles.AddRequiredAssetBundles(heroWithEquipment);
    }

    public void SetHash(string hash)
    {
        Hash = hash;
    }

    public string CalculateHash()
    {
        StringBuilder sb = GetDataToHash();
        return SaveGameManager.HashString(sb.ToString());
    }

    public virtual StringBuilder GetDataToHash(StringBuilder sb = null)
    {
        sb = sb ?? new StringBuilder();

        // Only name, ID and both stat sets are hashed; level, rank and isNew are not part of the
        // hashed data.
        sb.AppendFormat("name{0}_id{1}_stats", NameKey, ID);
        Stats.GetDataToHash(sb);
        StatsPerLevel.GetDataToHash(sb);

        return sb;
    }

}
