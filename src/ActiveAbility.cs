/*
 * Represents an owned active ability, adding a level and rank to an Ability name key and ID;
 * gameplay numbers are read from a shared ActiveAbilityTemplate. Instances come from FromJSON
 * (template looked up in AbilityDatabase), FromTemplate (level 1, flagged new) or ForMonster, and
 * ToJSON writes back what FromJSON reads. Rank caps level: LevelUp succeeds only while the level
 * is below 10 and below the rank and the player can pay the current level's upgrade cost, which it
 * then deducts.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

public class ActiveAbility : Ability, IRequiresAssetBundles, ISerializable {

    private int Level = 1;
    private int Rank = 1;

    public bool IsNew = false;

    private ActiveAbilityTemplate Template;

    /// <summary>
    /// Throws on a null template, since charges, costs, configurations and icons are all read from
    /// it.
    /// </summary>
    public ActiveAbility(int id, string nameKey, ActiveAbilityTemplate template, int rank = 1, int level = 1, bool isNew = false) : base(nameKey, id)
    {
        if (template == null)
        {
            throw new ArgumentNullException("ActiveAbilityTemplate must not be null");
        }
        this.Level = level;
        this.Rank = rank;
        this.Template = template;
        this.IsNew = isNew;
    }

    /// <summary>
    /// Decremented before each use in ForMonster, so monster abilities get IDs -2, -3 and so on,
    /// never 0.
    /// </summary>
    private static int idForMonsters = -1;
    public static ActiveAbility FromJSON(JSONNode json)
    {
        JSONNode abilityName = json["nameKey"];
        ActiveAbilityTemplate template = AbilityDatabase.Instance.Get(abilityName);

        int level = json["level"].AsInt;
        // isNew is optional in saved data and defaults to false; ToJSON writes it only when true.
        bool isNew = false;
        if (json["isNew"] != null)
        {
            isNew = json["isNew"].AsBool;
        }
        int rank = json["rank"].AsInt;

        // The ID comes from the template, not from the saved "id" field.
        return new ActiveAbility(template.GetId(), abilityName, template, rank, level, isNew);
    }

    public override JSONNode ToJSON()
    {
        JSONNode data =  base.ToJSON();
        data["level"].AsInt = Level;
        data["rank"].AsInt = Rank;

        if (this.IsNew)
        {
            data["isNew"].AsBool = true;
        }
        return data;
    }

    public static ActiveAbility FromTemplate(ActiveAbilityTemplate template)
    {
        return new ActiveAbility(template.GetId(), template.NameKey, template, 1, 1, true);
    }

    public static ActiveAbility ForMonster(string nameKey, int level = 1)
    {
        idForMonsters--;
        // The level argument is passed as both rank and level, so level 4 gives rank 4 and level
        // 4.
        return new ActiveAbility(idForMonsters, nameKey, AbilityDatabase.Instance.Get(nameKey), level, level);
    }

    public string GetIconName()
    {
        return Template.GetIconName();
    }

    public string GetTargetDescription()
    {
        return TextManager.GetText(string.Format("{0}TargetDescription", NameKey));
    }

    public string GetLongDescription()
    {
        return TextManager.GetText(string.Format("{0}LongDescription", NameKey));
    }

    public int GetCooldown()
    {
        return Template.Cooldown;
    }

    public int GetCharges()
    {
        // Charges grow linearly with level: with 2 base charges and 1 per level, level 4 gives 2 +
        // 3 * 1 = 5.
        return Template.Charges + (Level - 1) * Template.ChargesPerLevel;
    }

    public int GetChargesPerLevel()
    {
        return Template.ChargesPerLevel;
    }

    public int GetLevel()
    {
        return Level;
    }

    public void SetLevel(int level)
    {
        this.Level = level;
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
        // Level may rise up to the rank but never past 10, e.g. rank 3 allows levelling only until
        // level 3.
        return (Level < 10) && (Level < Rank);
    }

    public bool LevelUp()
    {
        List<ResourceCost> resourceCosts;
        if (CanLevelUp() && CanAffordUpgrade())
        {
            // Costs are keyed by the current level, the level being upgraded from;
            // CanAffordUpgrade has already returned false when no entry exists.
            if (Template.UpgradeCosts.TryGetValue(Level, out resourceCosts))
            {
                foreach (ResourceCost resourceCost in resourceCosts)
                {
                    // Each cost is deducted by adding its negated amount to the player's
                    // resources.
                    GameLogic.Instance.Player.AddResources(resourceCost.GetResourceType(), -resourceCost.GetAmount());
                }

                Level++;
                Analytics.Instance.GenericSendEvent("Loadout", "EnhanceAbility", NameKey, Level, true);
                return true;
            }

            return false;
        }

        return false;
    }

    public bool CanAffordUpgrade()
    {
        List<ResourceCost> resourceCosts;
        if (Template.UpgradeCosts.TryGetValue(Level, out resourceCosts))
        {
            return Player.Instance.HasResources(resourceCosts);
        }

        return false;
    }

    public Dictionary<ResourceType, float> GetDestroyRefunds()
    {
        Dictionary<ResourceType, float> refunds = new Dictionary<ResourceType, float>();
        List<ResourceCost> costs;
        // The refund is the level-1 upgrade cost at full amount, whatever the current level; a
        // resource type listed twice keeps its later amount.
        if (Template.UpgradeCosts.TryGetValue(1, out costs))
        {
            foreach (ResourceCost cost in costs)
            {
                refunds[cost.GetResourceType()] = cost.GetAmount();
            }
        }

        return refunds;
    }


    public AbilityConfiguration GetConfiguration(int? forLevel = null) {
        // Defaults to the current level; a level without a configured entry yields an all-zero
        // configuration.
        int levelToLookFor = forLevel.HasValue ? forLevel.Value : Level;
        AbilityConfiguration ret;
        if (Template.AbilityConfigurations.TryGetValue(levelToLookFor, out ret)){
            return ret;
        }
        else {
            return new AbilityConfiguration();
        }
    }

    public List<ResourceCost> GetResourceCosts()
    {
        List<ResourceCost> retVal;
        if (Template.UpgradeCosts.TryGetValue(Level, out retVal))
        {
            return retVal;
        }
        return new List<ResourceCost>();
    }

    public AbilityResources GetActivationCost()
    {
        return Template.ActivationCost;
    }

    public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
    {
        requiredAssetBundles.AddAsset(Template.GetIconName());
        // Besides the icon, adds every bundle the battle form of this ability needs.
        requiredAssetBundles.AddRequiredAssetBundles(BattleAbility.FromActiveAbility(this));
    }

    public bool HeroCanEquip(Hero hero)
    {
        // With no hero list on the template, no hero can equip the ability.
        if (Template.EquippableHeroes == null)
        {
            return false;
        }
        return Template.EquippableHeroes.Contains(hero.GetNameKey());
    }
}
