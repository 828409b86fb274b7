/*
 * A loot table built from pairs of sub-table and prerequisite, kept in insertion order. Draw walks
 * the pairs, draws from each table whose prerequisite reports isMet(null) as true, and stops after
 * limit matches when limit is positive. FromJSON and ToJSON use the same shape: an integer limit
 * plus an array of objects with table and prerequisite keys.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

// A variable chance loot table. Takes a list of loot tables, along with a prerequisite to be satisfied in order 
// to get loot from each loot table. Gives loot from each matched prerequisite, optionally capped by a limit.
public class ConditionalLootTable : LootTable
{
    /// <summary>
    /// TypeAmountPair is reused here: type holds the loot table and amount holds its prerequisite.
    /// </summary>
    private List<TypeAmountPair<LootTable, Prerequisite>> list;
    /// <summary>
    /// Zero or a negative value means no cap on how many matching tables give loot.
    /// </summary>
    private int limit;

    public ConditionalLootTable(int limit = 0)
	{
        this.limit = limit;
        list = new List<TypeAmountPair<LootTable, Prerequisite>>();
	}

    public static ConditionalLootTable FromJSON(JSONClass json)
    {
        // With SimpleJSON, a missing or non-numeric limit reads as 0, which gives an uncapped
        // table.
        int lootLimit = json["limit"].AsInt;
        var result = new ConditionalLootTable(lootLimit);
        result.FromJSONCore();

        if (json["list"] != null)
        {
            JSONArray jsonLootList = json["list"].AsArray;
            if (jsonLootList != null)
            {
                for (int index = 0; index < jsonLootList.Count; index++)
                {
                    if (jsonLootList[index] != null)
                    {
                        // Each entry is parsed through JSONParser.parseObject and cast, so the
                        // cast throws if the parsed object is not a LootTable or Prerequisite.
                        var lootPair = new TypeAmountPair<LootTable, Prerequisite>(
                                           (LootTable)JSONParser.parseObject(jsonLootList[index]["table"].AsObject, null),
                                           (Prerequisite)JSONParser.parseObject(jsonLootList[index]["prerequisite"].AsObject, null));
                        
                        result.Add(lootPair.type, lootPair.amount);
                    }
                }
            }
        }
        return result;
    }

    public override JSONNode ToJSON()
    {
        var jsonNode = ToJSONCore();

        jsonNode["class"] = "ConditionalLootTable";
        jsonNode["limit"].AsInt = limit;

        if (list != null)
		{
            JSONArray jsonLootList = new JSONArray();
            for (int index = 0; index < list.Count; index++)
            {
                if (list[index] != null)
                {
                    JSONClass entry = new JSONClass();
                    entry["table"] = list[index].type.ToJSON();
                    entry["prerequisite"] = list[index].amount.ToJSON();
                    // A null entry is written as null at the same index, so array positions stay
                    // aligned with the list.
                    jsonLootList[index] = entry;
                }
                else
                {
                    jsonLootList[index] = null;
                }
            }
            jsonNode["list"] = jsonLootList;
        }
        else
        {
            jsonNode["list"] = null;
        }    
        return jsonNode;
    }

    // Adds a pair of loot table and prerequisite
    public ConditionalLootTable Add(LootTable lootTable, Prerequisite prerequisite)
    {
        list.Add(new TypeAmountPair<LootTable, Prerequisite>(lootTable, prerequisite));
        return this;
    }

    // Draws loot from each table whose prerequisite is met, up to the limit
	public override List<LootItem> Draw()
	{
        var result = new List<LootItem>();

        var matchingLoot = 0;
		for ( int index = 0 ; index < list.Count ; ++index )
		{
		    Prerequisite prerequisite = list[index].amount;
			// A null prerequisite is skipped, never treated as met, and isMet is always given a
			// null context.
			if ( prerequisite != null && prerequisite.isMet(null) )
            {
                var newItems = list[index].type.Draw();
                if (newItems != null)
                {
                    result.AddRange(newItems);
                }

			    // A match counts toward the limit even when its table draws nothing. Example: with
			    // limit 2 and three met prerequisites, only the first two tables are drawn, even
			    // if the first returned null.
			    matchingLoot += 1;

                // Stop once the limit is reached
                if (limit > 0 && matchingLoot >= limit)
				{
					break;
				}
			}
		}

        return result;
    }

    public override List<LootItem> DrawAll()
    {
        throw new NotImplementedException("Not implemented");
    }
}
