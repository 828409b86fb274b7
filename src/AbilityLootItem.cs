/*
 * A loot reward that grants an ability, identified only by a name string that keys
 * AbilityDatabase, TextManager and the icon lookup. Collect resolves the template, builds an
 * ActiveAbility from it and unlocks it for the player, while Drop does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class AbilityLootItem : LootItem
{
    protected string Name;

    public AbilityLootItem(string name)
	{
	    Name = name;
    }

	public override JSONNode ToJSON()
	{
	    JSONNode json = ToJSONCore();
	    json["name"] = Name;
        return json;
	}
	public override List<LootItem> Draw()
	{
	    // Drawing is handed to the inherited DrawAll, with no selection logic of its own.
	    return DrawAll();
	}

    public override void Drop(DropContext dropContext)
    {
    }

	public override void Collect()
    {
        var template = AbilityDatabase.Instance.Get(Name);
        var ability = ActiveAbility.FromTemplate(template);
		// Nothing is unlocked when FromTemplate returns null.
		if (ability != null)
		{
            GameLogic.Instance.Player.UnlockAbility(ability);
		}
	}

    public override string GetString()
    {
        return TextManager.GetText(Name, string.Empty);
    }

    public override string GetName()
    {
        return Name;
    }

    public override string GetIconName()
    {
        var template = AbilityDatabase.Instance.Get(Name);
        if (template != null) {
            return template.GetIconName();
        }
        else {
            // An unknown name gives an empty string rather than null, so GetLootImage still calls
            // LoadResource with it.
            return string.Empty;
        }
    }

    public override Sprite GetLootImage()
    {
        Sprite image = null;
        var iconResourcePath = GetIconName();
        if (iconResourcePath != null)
        {
            image = ResourceManager.Instance.LoadResource<Sprite>(iconResourcePath);
        }
        return image;
    }

    public override string GetPrefabName()
    {
        return "Prefabs/Battle/UI/AbilityLootRewardItem";
    }

    public override ActiveAbilityTemplate GetAbilityTemplate()
    {
        return AbilityDatabase.Instance.Get(Name);
    }
}
