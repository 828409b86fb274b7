/*
 * Loot table that picks one child table by weight and returns what that child draws. Weights live
 * in a WeightedList as running totals. FromJSON adds the per-entry weights read from JSON, and
 * ToJSON converts the totals back into individual weights.
 */
using System.Collections.Generic;
using SimpleJSON;

public class WeightedLootTable : LootTable, ISerializable
{
    private WeightedList<LootTable> list;

    public WeightedLootTable()
    {
        this.list = new WeightedList<LootTable>();
    }

    public static WeightedLootTable FromJSON(JSONClass json)
    {
        WeightedLootTable lootTable = new WeightedLootTable();

        lootTable.FromJSONCore();

        if (json["list"] != null)
        {
            JSONArray jsonArray = json["list"].AsArray;
            if (jsonArray != null)
            {
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    lootTable.Add((LootTable)JSONParser.parseObject(jsonArray[i]["table"].AsObject), jsonArray[i]["weight"].AsFloat);
                }
            }
        }

        return lootTable;
    }

    public override JSONNode ToJSON()
    {
        JSONNode json = this.ToJSONCore();
        json["class"] = "WeightedLootTable";

        if (this.list != null)
        {
            JSONArray jsonArray = new JSONArray();
            List<LootTable> lootTables = this.list.GetElements();
            List<float> weigths = this.list.GetWeights();

            float lastWeight = 0f;
            for (int i = 0; i < lootTables.Count; i++)
            {
                // Subtracting the previous total restores the entry's own weight: totals 2, 5 and
                // 6 are written as weights 2, 3 and 1.
                jsonArray[i]["weight"].AsFloat = (weigths[i] - lastWeight);

                if (lootTables[i] != null)
                {
                    jsonArray[i]["table"] = lootTables[i].ToJSON();
                }
                else
                {
                    jsonArray[i]["table"] = null;
                }

                lastWeight = weigths[i];
            }

            json["list"] = jsonArray;
        }
        else
        {
            json["list"] = null;
        }

        return json;
    }

    public WeightedLootTable Add(LootTable lootTable, float weight)
    {
        this.list.Add(weight, lootTable);
        return this;
    }

    public override List<LootItem> Draw()
    {
        List<LootItem> drawnItems = new List<LootItem>();

        // Keeps drawing, up to 100 times, until some child yields at least one item, because a
        // child may give null or an empty list. If every attempt fails, the result is empty.
        for (int i = 0; (i < 100 && drawnItems.Count < 1); i++)
        {
            // With no children, list.Draw returns null, so each attempt yields nothing and all 100
            // attempts run.
            LootTable drawnLootTable = this.list.Draw();
            if (drawnLootTable != null)
            {
                List<LootItem> drawnFromLootTable = drawnLootTable.Draw();
                if (drawnFromLootTable != null)
                {
                    // One successful attempt may add several items, after which the loop stops.
                    drawnItems.AddRange(drawnFromLootTable);
                }
            }
        }

        return drawnItems;
    }

    public override List<LootItem> DrawAll()
    {
        throw new System.NotImplementedException("Not implemented");
    }
}
