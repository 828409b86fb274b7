/*
 * Loot table that carries only a name. It is read from and written to JSON as a 'class' tag plus
 * the name. Its Draw returns null, which the other tables and LootTable's helpers treat as no
 * loot.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class NamedLootTable : LootTable
{
    private string Name;

    public NamedLootTable(string name)
    {
        this.Name = name;
    }

    public static NamedLootTable FromJSON(JSONClass json)
    {
        // A missing name throws here, whereas the other tables' FromJSON methods fall back to
        // defaults for absent fields.
        if (json["name"] == null) {
            throw new System.Exception ("The \'name\' field is missing in NamedLootTable FromJSON");
        }

        string name = json ["name"].Value;

        foreach (string key in json.GetKeys())
        {
            switch (key)
            {
                case "class":
                case "name":
                    continue;
                default:
                    {continue;}
            }
        }

        return new NamedLootTable(name);
    }

    public override JSONNode ToJSON()
    {
        // Builds its own JSON object rather than starting from ToJSONCore.
        JSONNode json = new JSONClass();
        json["class"] = "NamedLootTable";

        json ["name"] = this.Name;

        return json;
    }

    public override List<LootItem> Draw()
    {            
        return null;
    }

    public override List<LootItem> DrawAll()
    {
        throw new System.NotImplementedException("Not implemented");
    }
}
