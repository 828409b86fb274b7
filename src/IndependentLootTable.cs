/*
 * Loot table that rolls each child table on its own against that child's drop chance and joins
 * whatever they yield, so one draw can return items from none, some or all children. Entries come
 * from the chainable Add or from JSON, where each child is rebuilt through JSONParser. ToJSON
 * writes them back in the same table/dropChance shape.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class IndependentLootTable : LootTable, ISerializable
{
    /// <summary>
    /// Each pair holds a child table and its drop chance, a probability that is compared with
    /// Random.value.
    /// </summary>
    private List<TypeAmountPair<LootTable, float>> list;

    public IndependentLootTable()
    {
        this.list = new List<TypeAmountPair<LootTable, float>>();
    }

    public IndependentLootTable Add(LootTable lootTable, float dropChance = 1.0f)
    {
        this.list.Add(new TypeAmountPair<LootTable, float>(lootTable, dropChance));
        return this;
    }

    public override List<LootItem> Draw()
    {
        List<LootItem> drawnItems = new List<LootItem>();

        for (int i = 0; i < this.list.Count; i++)
        {
            // There is one separate roll per entry. With chances 0.5 and 0.25, both children drop
            // together about one time in eight.
            if (UnityEngine.Random.value < this.list[i].amount)
            {
                List<LootItem> drawnFromLootTable = this.list[i].type.Draw();
                // Children such as NamedLootTable return null instead of a list, and that result
                // is skipped.
                if (drawnFromLootTable != null)
                {
                    drawnItems.AddRange(drawnFromLootTable);
                }
            }
        }

        return drawnItems;
    }

    public override List<LootItem> DrawAll()
    {
        List<LootItem> drawnItems = new List<LootItem>();

        for (int i = 0; i < this.list.Count; i++)
        {
            // DrawAll ignores drop chances and gathers the full contents of every child.
            List<LootItem> drawnFromLootTable = this.list[i].type.DrawAll();
            if (drawnFromLootTable != null)
            {
                drawnItems.AddRange(drawnFromLootTable);
            }
        }

        return drawnItems;
    }

    public static IndependentLootTable FromJSON(JSONClass json)
    {
        IndependentLootTable lootTable = new IndependentLootTable();

        if (json["list"] != null)
        {
            if (json["list"].AsArray != null)
            {
                for (int i = 0; i < json["list"].AsArray.Count; i++)
                {
                    lootTable.Add((LootTable)JSONParser.parseObject(json["list"][i]["table"].AsObject), json["list"][i]["dropChance"].AsFloat);
                }
            }
            else
            {
                // If the 'list' key is not an array, the table is left with no list at all, and
                // ToJSON then omits the key.
                lootTable.list = null;
            }
        }

        return lootTable;
    }

    public override JSONNode ToJSON()
    {
        JSONNode json = this.ToJSONCore();
        json["class"] = "IndependentLootTable";

        if (list != null)
        {
            JSONArray jsonArray = new JSONArray();
            for (int i = 0; i < this.list.Count; i++)
            {
                if (this.list[i].type != null)
                {
                    jsonArray[i]["table"] = this.list[i].type.ToJSON();
                }
                else
                {
                    jsonArray[i]["table"] = null;
                }
                jsonArray[i]["dropChance"].AsFloat = this.list[i].amount;
            }

            json["list"] = jsonArray;
        }

        return json;
    }
}
