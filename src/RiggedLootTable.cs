/*
 * Loot table holding an ordered list of child tables, each with an integer count, plus a loop flag
 * and an optional alternative table; all of these round-trip through JSON. A non-null name makes
 * the table persistent and derives indexKey and countForCurrentIndexKey from it. The file also
 * defines TypeAmountPair, the generic pair used for entries here and in IndependentLootTable.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class RiggedLootTable : LootTable, ISerializable
{
    private List<TypeAmountPair<LootTable, int>> list;
    private string name;
    private bool persistent;
    private string indexKey;
    private string countForCurrentIndexKey;
    private bool loops;
    private LootTable alternativeLootTable;

    private int index;
    private int countAtCurrentIndex;

    public RiggedLootTable(string name = null, bool loops = false, LootTable alternativeLootTable = null)
    {
        this.list = new List<TypeAmountPair<LootTable, int>>();
        this.name = name;
        this.loops = loops;
        // For example, the name "chest" gives the keys "chest_i" and "chest_c". Without a name, no
        // keys are set and persistent is false.
        if (name != null)
        {
            this.indexKey = name + "_i";
            this.countForCurrentIndexKey = name + "_c";
            this.persistent = true;
        }
        else
        {
            this.persistent = false;
        }
        this.alternativeLootTable = alternativeLootTable;
    }

    public static RiggedLootTable FromJSON(JSONClass json)
    {
        string name = json["name"].Value;
        bool loops = json["loops"].AsBool;
        LootTable alternativeLootTable = null;
        // The alternative table is parsed only when present; otherwise it stays null.
        if (json["alternativeLootTable"] != null)
        {
            alternativeLootTable = (LootTable)JSONParser.parseObject(json["alternativeLootTable"].AsObject);
        }

        RiggedLootTable lootTable = new RiggedLootTable(name, loops, alternativeLootTable);
        lootTable.FromJSONCore();

        if (json["list"] != null)
        {
            JSONArray jsonArray = json["list"].AsArray;
            if (jsonArray != null)
            {
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    // Each entry's table is rebuilt by JSONParser and cast to LootTable, with
                    // 'amount' as its count.
                    lootTable.Add((LootTable)JSONParser.parseObject(jsonArray[i]["table"].AsObject), jsonArray[i]["amount"].AsInt);
                }
            }
        }

        return lootTable;
    }

    public override JSONNode ToJSON()
    {
        JSONNode json = this.ToJSONCore();
        json["class"] = "RiggedLootTable";

        json["name"] = this.name;
        json["loops"].AsBool = this.loops;

        if (this.alternativeLootTable != null)
        {
            json["alternativeLootTable"] = this.alternativeLootTable.ToJSON();
        }
        else
        {
            // An absent alternative table is written as an explicit null rather than omitted, and
            // the list is treated the same way below.
            json["alternativeLootTable"] = null;
        }

        if (list != null)
        {
            JSONArray jsonArray = new JSONArray();
            for (int i = 0; i < this.list.Count; i++)
            {
                // Each element gets its count first, then its serialised table or null.
                jsonArray[i]["amount"].AsInt = this.list[i].amount;
                if (this.list[i].type != null)
                {
                    jsonArray[i]["table"] = this.list[i].type.ToJSON();
                }
                else
                {
                    jsonArray[i]["table"] = null;
                }
            }

            json["list"] = jsonArray;
        }
        else
        {
            json["list"] = null;
        }

        return json;
    }

    /// <summary>
    /// A LootItem is itself a LootTable, so this overload stores it exactly as the overload below
    /// does.
    /// </summary>
    public RiggedLootTable Add(LootItem lootItem, int count)
    {
        this.list.Add(new TypeAmountPair<LootTable, int>(lootItem, count));
        return this;
    }

    public RiggedLootTable Add(LootTable lootTable, int count)
    {
        this.list.Add(new TypeAmountPair<LootTable, int>(lootTable, count));
        return this;
    }

    public override List<LootItem> Draw()
    {
        List<LootItem> drawnItems = new List<LootItem>();

        return drawnItems;
    }

    public override List<LootItem> DrawAll()
    {
        throw new System.NotImplementedException("Not implemented");
    }
}

/// <summary>
/// Plain mutable pair with public fields. Its amount is a float drop chance in IndependentLootTable
/// and an int count in RiggedLootTable.
/// </summary>
public class TypeAmountPair<T, V>
{
    public T type;
    public V amount;
    public TypeAmountPair(T r_type, V r_amount)
    {
        this.type = r_type;
        this.amount = r_amount;
    }
}
