/*
 * Reward entry for a random amount of one resource, between Min and Max inclusive. It is not
 * collected itself: Draw replaces it with a ResourcesLootItem carrying the rolled amount, and
 * DrawAndCollect then collects that item. Its text shows the range rather than a single amount.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class ResourcesLotteryItem : LootItem
{
    private ResourceType ResourceType;
    private int Min;
    private int Max;
    private float DropChance;

    public ResourcesLotteryItem(ResourceType resourceType, int min, int max)
    {
        this.ResourceType = resourceType;
        this.Min = min;
        this.Max = max;
    }

    public static ResourcesLotteryItem FromJSON(JSONClass json)
    {
        ResourceType resourceType = (ResourceType)json["type"].AsInt;
        int min = json["min"].AsInt;
        int max = json["max"].AsInt;

        ResourcesLotteryItem lootItem = new ResourcesLotteryItem(resourceType, min, max);
        lootItem.FromJSONCore();

        return lootItem;
    }

    public override JSONNode ToJSON()
    {
        JSONNode json = this.ToJSONCore();
        json["type"].AsInt = (int)this.ResourceType;
        json["min"].AsInt = this.Min;
        json["max"].AsInt = this.Max;

        json["class"] = "ResourcesLotteryItem";
        return json;
    }

    public override void Drop(DropContext dropContext)
    {
    }

    public override List<LootItem> Draw()
    {
		// Integer Random.Range excludes its upper bound, hence Max + 1: Min 10 and Max 20 yield
		// any whole number from 10 to 20.
		return new List<LootItem>
		{
			new ResourcesLootItem(this.ResourceType, Random.Range(this.Min, this.Max + 1))
		};
    }

	public ResourceType GetResourceType()
	{
		return this.ResourceType;
	}

    /// <summary>
    /// Nothing happens here; the ResourcesLootItem returned by Draw does the collecting.
    /// </summary>
    public override void Collect()
    {
    }

	public override string GetString() {
        string resourceString = TextManager.GetText(this.ResourceType.ToString());
        // Shows the range, for example "label: 10-20", since the actual amount is only known after
        // drawing.
        return string.Format("{0}: {1}-{2}", resourceString, this.Min, this.Max);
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
