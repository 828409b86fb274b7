/*
 * Keeps the shop catalog: a fixed set of lottery items built in code, plus up to three rotating
 * ability items whose expiry comes from the server. Purchase times loaded from the server go into
 * LastBought and mark matching items purchased, including rotation items added later through Add.
 * The rotation's expiry and ability names are saved to and restored from JSON. After a savegame
 * loads, OnLoadedSavegame either rebuilds the saved rotation items or starts a new rotation.
 * Starting one removes the old rotation items and requests settings from the server, and the
 * response draws new abilities by rarity.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


[System.Serializable]
public class ShopDatabase
{
    /// <summary>
    /// These are the weights for the first two rotation slots, 0.6 common and 0.4 uncommon, summing
    /// to 1. The third slot has its own list of rarer tiers, where 0.75 + 0.2 + 0.05 = 1.
    /// </summary>
    private WeightedList<EquipmentRarity> FirstAndSecondRotationAbilityDistribution = new WeightedList<EquipmentRarity>().Add(0.6f, EquipmentRarity.COMMON).Add(0.4f, EquipmentRarity.UNCOMMON);
    private WeightedList<EquipmentRarity> ThirdAbilityDistribution = new WeightedList<EquipmentRarity>().Add(0.75f, EquipmentRarity.EXOTIC).Add(0.2f, EquipmentRarity.UNIQUE).Add(0.05f, EquipmentRarity.MYTHICAL);

    /// <summary>
    /// This is the expiry of the current rotation in server time; null means no rotation is active,
    /// which makes NextRotationShouldStart return true.
    /// </summary>
    private System.Nullable<DateTime> NextRotationTime;
    /// <summary>
    /// It is set while a rotation settings request is pending so that StartNextRotation sends no
    /// second request, and it is cleared at the end of OnRotationSettingsResponse whether parsing
    /// succeeded or failed.
    /// </summary>
    private bool IsGettingRotationSettings = false;
    private static ShopDatabase _Instance;
    /// <summary>
    /// Maps an item ID to realtimeSinceStartup minus the server's seconds since purchase, which is
    /// the purchase moment on the local realtime clock, so the elapsed time can be recomputed
    /// whenever an item is added.
    /// </summary>
    private Dictionary<string, int> LastBought = new Dictionary<string, int>();
    /// <summary>
    /// These are the ability name keys of the current rotation in slot order, and they are what
    /// gets saved; RotationItems holds the shop items built from them so those items can be removed
    /// from Items when the rotation ends.
    /// </summary>
    private List<string> RotationAbilities = new List<string>();
    private List<IShopItem> RotationItems = new List<IShopItem>();

    public ShopDatabase()
    {
        LoadFromCode();
    }

    public static ShopDatabase Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ShopDatabase();
            }
            return _Instance;
        }
    }

    private void Add(IShopItem item)
    {
        string ID = item.GetID();
        if (LastBought.ContainsKey(ID))
        {
            // Worked example: an item bought 30 seconds before realtime 100 is stored as 70, and
            // adding it at realtime 130 sets last opened to 60. This lets items created after the
            // purchase list loaded still show as purchased.
            item.SetLastOpened(Mathf.RoundToInt(Time.realtimeSinceStartup - LastBought[ID]));
            item.SetPurchased(true);
        }
        Items[ID] = item;
    }

    private Dictionary<string, IShopItem> Items = new Dictionary<string, IShopItem>();

    /// <summary>
    /// Passing false for failureIsError suppresses the log for lookups where a miss is expected.
    /// </summary>
    public IShopItem Get(string ID, bool failureIsError = true)
    {
        IShopItem item;
        if (Items.TryGetValue(ID, out item))
        {
            return item;
        }
        else
        {
			if (failureIsError) {
				GameLogic.DebugLogError ("Could not find item with Id (" + ID + ")");
			}
			return null;
        }
    }

    private void LoadFromCode()
    {
        Add(new FreeTimedLotteryItem("FreeLotteryItem1", 14400, new WeightedLootTable().Add(new ResourcesLotteryItem(ResourceType.GOLD, 300, 600), 0.3f).Add(new ResourcesLotteryItem(ResourceType.YELLOW, 3, 5), 0.8f).Add(new ResourcesLotteryItem(ResourceType.GREEN, 3, 5), 0.8f).Add(new ResourcesLotteryItem(ResourceType.RED, 3, 5), 0.8f).Add(new ResourcesLotteryItem(ResourceType.ORICHALCUM, 3, 5), 0.6f), EquipmentRarity.COMMON));
        Add(new FreeTimedLotteryItem  ("FreeLotteryItem2"     , 79200, new WeightedLootTable()                       .Add(new ResourcesLotteryItem(ResourceType.GOLD, 1250, 2500), 0.3f).Add(new ResourcesLotteryItem(ResourceType.YELLOW, 13, 25), 0.8f).Add(new ResourcesLotteryItem(ResourceType.GREEN, 13, 25), 0.8f).Add(new ResourcesLotteryItem(ResourceType.RED, 13, 25), 0.8f).Add(new ResourcesLotteryItem(ResourceType.ORICHALCUM, 13, 25), 0.6f), EquipmentRarity.UNCOMMON));
        Add(new StandardLotteryItem  ("GoldLotteryItem1", 2500, new WeightedLootTable().Add(MissionDatabase.CommonWeapons, 0.6f).Add(MissionDatabase.UncommonWeapons, 0.1f), EquipmentRarity.EXOTIC));
        Add(new PremiumLotteryItem("PremiumLotteryItem2", 25, new DateTime(2016, 7, 10, 0, 0, 0, DateTimeKind.Utc), new WeightedLootTable().Add(new AbilityLootItem("OverloadBeam"), 5f).Add(new AbilityLootItem("Remedy"), 5f).Add(new AbilityLootItem("ChargedShot"), 10f).Add(new AbilityLootItem("Sentry"), 7f).Add(new AbilityLootItem("Convert"), 3f).Add(new AbilityLootItem("Reclamation"), 10f).Add(new AbilityLootItem("AerialStrike"), 1f), EquipmentRarity.UNIQUE));
    }

    public List<IShopItem> GetShopItems()
    {
        return Items.Values.ToList();
    }

    public List<IShopItem> GetFreeShopItems()
    {
        List<IShopItem> freeList = new List<IShopItem>();
        foreach (var checkItem in Items.Values)
        {
            if (checkItem is FreeTimedLotteryItem)
            {
                freeList.Add(checkItem);
            }
        }
        return freeList;
    }

    public List<IShopItem> GetPremiumCurrencyItems()
    {
        List<IShopItem> freeList = new List<IShopItem>();
        foreach (var checkItem in Items.Values)
        {
            if (checkItem is PremiumCurrencyItem)
            {
                freeList.Add(checkItem);
            }
        }
        return freeList;
    }

    private static event GenericDelegate OnLoad;

    private int LoadHandle = -1;
    /// <summary>
    /// The handle is remembered so OnLoadResult ignores responses to any other request; a later
    /// call replaces it, so the earlier reply is dropped.
    /// </summary>
    public void LoadPurchasedItems()
    {
        OnLoad = OnLoadResult;
        LoadHandle = ServerCommunication.Instance.LoadPurchasedItems(OnLoad);
    }
    
    public void OnLoadResult(WWW w, int handle)
    {
        if (handle == LoadHandle)
        {
            if (w.error == null && w.text != string.Empty)
            {
                JSONArray arr = (JSONArray)JSON.Parse(w.text);
                foreach (JSONClass itemJSON in arr)
                {
                    // The time is stored even when no catalog item has this name yet, so Add marks
                    // the item purchased once it exists.
                    LastBought[(string)itemJSON["name"]] = Mathf.RoundToInt(Time.realtimeSinceStartup - itemJSON["seconds_since_bought"].AsInt);
                    // False is passed because the server can report items that are not in the
                    // catalog at this moment.
                    var item = Get((string)itemJSON["name"], false);
                    if (item != null)
                    {
                        item.SetLastOpened(itemJSON["seconds_since_bought"].AsInt);
                        item.SetPurchased(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only the rotation is written, as {"rotation":{"date":unix seconds string or
    /// null,"items":[{"name":...}]}}; purchase times are reloaded from the server instead.
    /// </summary>
    public JSONNode SaveToJSON()
    {
        JSONClass json = new JSONClass();
        JSONClass rotationJSON = new JSONClass();
        JSONArray itemsArray = new JSONArray();
        rotationJSON["date"] = NextRotationTime.HasValue ? NextRotationTime.Value.ToUnixTime().ToString() : null;

        if (RotationAbilities == null)
        {
            RotationAbilities = new List<string>();
        }
        for (int i = 0; i < RotationAbilities.Count; ++i)
        {
            JSONClass itemJSON = new JSONClass();
            itemJSON["name"] = RotationAbilities[i];
            itemsArray.Add(itemJSON);
        }
        rotationJSON["items"] = itemsArray;
        json["rotation"] = rotationJSON;
        return json;
    }
    public void LoadFromJSON(JSONClass json)
    {
        try
        {
            // Keys missing from the save leave the current values as they are, while an unparsable
            // date clears the expiry so a new rotation starts.
            if (json["rotation"] != null)
            {
                var savedRotationObject = json["rotation"].AsObject;
                if (savedRotationObject["date"] != null)
                {
                    long result;
                    if (long.TryParse(savedRotationObject["date"], out result))
                    {
                        NextRotationTime = result.FromUnixTime();
                    }
                    else
                    {
                        NextRotationTime = null;
                    }
                }
                if (savedRotationObject["items"] != null)
                {
                    var itemsArray = savedRotationObject["items"].AsArray;
                    RotationAbilities.Clear();
                    foreach (JSONClass itemJSON in itemsArray)
                    {
                        RotationAbilities.Add(itemJSON["name"].Value);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any parse failure resets all rotation state, so the next check in OnLoadedSavegame
            // starts a fresh rotation.
            GameLogic.DebugLogError("Error while parsing Shop from savegame: " + e.Message);
            NextRotationTime = null;
            RotationAbilities.Clear();
            RotationItems.Clear();
        }
    }

    public void OnLoadedSavegame()
    {
        // When this is false the expiry has a value, so .Value in the else branch cannot throw.
        // The saved names are rebuilt under the same expiry, which gives them the same IDs as
        // before.
        if (NextRotationShouldStart())
        {
            StartNextRotation();
        }
        else
            AddRotationItems(RotationAbilities, NextRotationTime.Value);
    }

    public void StartNextRotationIfNecessary()
    {
        if (NextRotationShouldStart())
            StartNextRotation();
    }

    private void StartNextRotation()
    {
        if (IsGettingRotationSettings)
            return;

        IsGettingRotationSettings = true;
        NextRotationTime = null;
        RotationAbilities.Clear();
        // The expired items are removed from the catalog first, because their IDs contain the old
        // expiry and the new items would not overwrite them.
        foreach (var oldItem in RotationItems)
        {
            Items.Remove(oldItem.GetID());
        }
        RotationItems.Clear();
        GetRotationSettings();
    }

    private bool NextRotationShouldStart()
    {
        return (!NextRotationTime.HasValue || (NextRotationTime.HasValue && NextRotationTime.Value < GameLogic.Instance.GetTimeOnServer()));
    }

    public void GetRotationSettings()
    {
        ServerCommunication.Instance.LoadShopRotationSettings(OnRotationSettingsResponse);
    }

    public void OnRotationSettingsResponse(WWW w, int handle)
    {
        // The expiry is cleared first so that a failed or empty response leaves none, and the next
        // StartNextRotationIfNecessary then requests settings again.
        NextRotationTime = null;
        try
        {
            if (w.error == null && w.text != string.Empty)
            {
                JSONClass jsonObject = JSON.Parse(w.text).AsObject;
                if (jsonObject["expiryDate"] != null)
                {
                    // long.Parse throws on a non-numeric value; the catch below logs it and the
                    // expiry stays null, so no abilities are drawn.
                    NextRotationTime = long.Parse(jsonObject["expiryDate"]).FromUnixTime();
                }
            }
            if (NextRotationTime != null)
            {
                RotationAbilities = DrawRotationAbilities();
                AddRotationItems(RotationAbilities, NextRotationTime.Value);
            }
        }
        catch (Exception e)
        {
            GameLogic.DebugLogError("Error while parsing Shop rotation settings: " + e.Message);
        }
        IsGettingRotationSettings = false;
    }

    private void AddRotationItems(List<string> abilityNames, DateTime expiryDate)
    {
        for (int i = 0; i < abilityNames.Count; ++i)
        {
            var ability = AbilityDatabase.Instance.Get(abilityNames[i]);
            if (ability != null)
            {
                var nameKey = ability.NameKey;
                // For example, slot 1 with expiry unix time 5000 gives abilityRotation_1_5000.
                // Skipped names still advance i, so IDs keep their slot number, and a new expiry
                // gives new IDs, so earlier purchase records do not carry over.
                var idKey = string.Format("abilityRotation_{0}_{1}", i, expiryDate.ToUnixTime());
                var item = new RotatingAbilityShopItem(nameKey, idKey, ability.GetShopPrice(), expiryDate, abilityNames[i]);
                Add(item);
                RotationItems.Add(item);
            }
        }

        ShopGameState.Instance.ScheduleRefresh();
    }

    private List<string> DrawRotationAbilities()
    {
        List<string> drawn = new List<string>();
        ActiveAbilityTemplate firstAbility = null;
        ActiveAbilityTemplate secondAbility = null;
        ActiveAbilityTemplate thirdAbility = null;
        // The cache is shared by the three draws so each rarity's filtered list is built at most
        // once per rotation. The first two slots pick from the same lists, so they can yield the
        // same ability.
        Dictionary<EquipmentRarity, List<ActiveAbilityTemplate>> cache = new Dictionary<EquipmentRarity, List<ActiveAbilityTemplate>>();
        firstAbility = DrawRotationAbility(cache, FirstAndSecondRotationAbilityDistribution);
        secondAbility = DrawRotationAbility(cache, FirstAndSecondRotationAbilityDistribution);
        thirdAbility = DrawRotationAbility(cache, ThirdAbilityDistribution);
        // Slots that found nothing are skipped, so the result holds zero to three names and later
        // slots move up.
        if (firstAbility != null)
        {
            drawn.Add(firstAbility.NameKey);
        }
        if (secondAbility != null)
        {
            drawn.Add(secondAbility.NameKey);
        }
        if (thirdAbility != null)
        {
            drawn.Add(thirdAbility.NameKey);
        }
        return drawn;
    }

    private ActiveAbilityTemplate DrawRotationAbility(Dictionary<EquipmentRarity, List<ActiveAbilityTemplate>> cache, WeightedList<EquipmentRarity> distribution)
    {
        ActiveAbilityTemplate drawn = null;
        // The loop makes up to 100 attempts: a tier whose filtered list is empty is passed over
        // and another tier is drawn, and null is returned only if every attempt hits an empty
        // tier.
        for (int i = 0; (i < 100 && drawn == null); i++)
        {
            List<ActiveAbilityTemplate> abilities;
            var drawnTier = distribution.Draw();
            if (!cache.TryGetValue(drawnTier, out abilities))
            {
                // Only abilities with at least one equippable hero that are marked for the shop
                // rotation qualify.
                abilities = AbilityDatabase.Instance.GetByRarity(drawnTier).Where(x => x.EquippableHeroes.Count > 0 && x.InShopRotation).ToList();
                cache[drawnTier] = abilities;
            }
            if (abilities.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so the index always falls
                // inside the list.
                return abilities[UnityEngine.Random.Range(0, abilities.Count)];
            }
        }
        return null;
    }
}
