/*
 * Reward of an amount of one resource type. As a table entry, Draw splits Amount into Split equal
 * shares, rolls each against DropChance and returns one new item per success. Collecting an item
 * adds its Amount of its type to the player. Compress in LootUtility later merges these per-share
 * items back into one per type.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class ResourcesLootItem : LootItem
{
    private ResourceType ResourceType;
    private int Amount;
    private int Split;
    private float DropChance;

    public ResourcesLootItem(ResourceType resourceType, int amount, int split = 1, float dropChance = 1.0f)
    {
        this.ResourceType = resourceType;
        this.Amount = amount;
        this.Split = split;
        this.DropChance = dropChance;
    }

    public static ResourcesLootItem FromJSON(JSONClass json)
    {
        // The type is stored as its integer enum value, matching what ToJSON writes.
        ResourceType resourceType = (ResourceType)json["type"].AsInt;
        int amount = json["amount"].AsInt;
        int split = json["split"].AsInt;
        float dropChance = json["dropChance"].AsFloat;

        ResourcesLootItem lootItem = new ResourcesLootItem(resourceType, amount, split, dropChance);
        lootItem.FromJSONCore();

        return lootItem;
    }

    public override JSONNode ToJSON()
    {
        JSONNode json = this.ToJSONCore();
        json["type"].AsInt = (int)this.ResourceType;
        json["amount"].AsInt = this.Amount;
        json["split"].AsInt = this.Split;
        json["dropChance"].AsFloat = this.DropChance;
        json["class"] = "ResourcesLootItem";
        return json;
    }

    public override void Drop(DropContext dropContext)
    {
    }

    public override List<LootItem> Draw()
    {
        List<LootItem> loot = new List<LootItem>();
        // Unlike PartyXPLootItem, each successful share becomes a separate item.
        for (int i = 0; i < this.Split; i++)
        {
            if (Random.value < this.DropChance)
            {
                // Each share is rounded up on its own: Amount 100 with Split 3 gives 34 per share,
                // so three hits total 102 rather than 100.
                loot.Add(new ResourcesLootItem(this.ResourceType, Mathf.CeilToInt((float)this.Amount / (float)this.Split)));
            }
        }

        return loot;
    }

    public override void Collect()
    {
        // Uses Amount directly; Split and DropChance only matter when drawing.
        GameLogic.Instance.Player.AddResources(this.ResourceType, this.Amount);
    }

    public ResourceType GetResourceType()
    {
        return this.ResourceType;
    }

    public int GetAmount()
    {
        return this.Amount;
    }

	public override string GetString() {
		// The enum name serves as the text key for the localised label.
		string resourceString = TextManager.GetText (this.ResourceType.ToString());
		return string.Format ("{0}: {1}", resourceString, this.Amount);
	}

    public override string GetName()
    {
        return TextManager.GetText(this.ResourceType.ToString());
    }

    public override string GetIconName()
    {
        return null;
    }

    public override Sprite GetLootImage()
    {
        return Money.GetResourceSprite(this.ResourceType);
    }
}
