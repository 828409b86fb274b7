/*
 * Reward that grants experience to the whole party. As a table entry, it holds a total Amount
 * split into Split chances, each succeeding with DropChance. Draw turns the successes into one new
 * item whose Amount is the successful share. Collecting an item adds its Amount to the party.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class PartyXPLootItem : LootItem
{
    private ResourceType ResourceType;
    private int Amount;
    private int Split;
    private float DropChance;

    public PartyXPLootItem(int amount, int split = 1, float dropChance = 1.0f)
    {
        this.Amount = amount;
        this.Split = split;
        this.DropChance = dropChance;
    }

    public static PartyXPLootItem FromJSON(JSONClass json)
    {
        // Missing fields read as 0, so an entry without 'split' makes Draw run no trials and
        // return an empty list.
        int amount = json["amount"].AsInt;
        int split = json["split"].AsInt;
        float dropChance = json["dropChance"].AsFloat;

        PartyXPLootItem lootItem = new PartyXPLootItem(amount, split, dropChance);
        lootItem.FromJSONCore();

        return lootItem;
    }

    public override JSONNode ToJSON()
    {
        JSONNode json = this.ToJSONCore();
        json["amount"].AsInt = this.Amount;
        json["split"].AsInt = this.Split;
        json["dropChance"].AsFloat = this.DropChance;
        json["class"] = "PartyXPLootItem";
        return json;
    }

    public override void Drop(DropContext dropContext)
    {
    }

    public override List<LootItem> Draw()
    {
        List<LootItem> loot = new List<LootItem>();

        int hits = 0;
        for (int i = 0; i < this.Split; i++)
        {
            // Each of the Split trials is rolled separately against DropChance.
            if (Random.value < this.DropChance) {
                ++hits;
            }
        }
        if (hits > 0)
        {
            // Successful shares are summed before rounding up: Amount 100, Split 3 and 2 hits give
            // ceil(200 / 3) = 67. The new item uses the default split of 1 and chance of 1.
            loot.Add(new PartyXPLootItem(Mathf.CeilToInt((float)(hits * this.Amount) / this.Split)));
        }
        return loot;
    }

    public override void Collect()
    {
        // Adds this object's full Amount regardless of Split and DropChance; on an item returned
        // by Draw, that is the rolled share.
        GameLogic.Instance.Player.AddXPToParty(Amount);
    }

    public int GetAmount()
    {
        return this.Amount;
    }

	public override string GetString() {
		string resourceString = TextManager.GetText ("XP");
			return string.Format ("{0}: {1}", resourceString, this.Amount);
	}

	public override string GetName()
	{
        return TextManager.GetText("XP");
	}

   public override string GetIconName()
    {
        return null;
    }

    public override Sprite GetLootImage()
    {
        return ResourceManager.Instance.LoadSprite("Textures/UI/atlas", "atlas_55");
    }
}
