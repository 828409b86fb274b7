/*
 * A loot reward that unlocks a hero looked up by name in HeroDatabase. FromJSON reads the name and
 * then calls FromJSONCore, while ToJSON writes the name and a class tag of HeroLootItem. Collect
 * unlocks the hero only while it is still locked or hidden.
 */
using UnityEngine;
using SimpleJSON;

public class HeroLootItem : LootItem
{
    private string Name;

    public HeroLootItem(string name)
	{
		Name = name;
    }

    public static HeroLootItem FromJSON(JSONClass json)
    {
        string name = json["name"].Value;
        var result = new HeroLootItem(name);
        result.FromJSONCore();
        return result;
	}

	public override JSONNode ToJSON()
	{
        var jsonNode = ToJSONCore();
        jsonNode["name"] = Name;
        jsonNode["class"] = "HeroLootItem";
        return jsonNode;
    }

    public override void Drop(DropContext dropContext)
    {
    }
	public override void Collect()
    {
		Hero lootHero = HeroDatabase.Instance.Get(Name);
		// A hero in any other unlock status is left as it is, so collecting it again does nothing.
		if(lootHero.GetUnlockStatus() == UnlockStatus.LOCKED || lootHero.GetUnlockStatus() == UnlockStatus.HIDDEN)
		{
			GameLogic.Instance.Player.UnlockHero(lootHero);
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
        var hero = HeroDatabase.Instance.Get(Name);
        if (hero != null)
        {
            return hero.GetIconName();
        }
        else
        {
            // With no hero of that name this returns null, so GetLootImage also returns null and
            // LootObjectScript hides its image.
            return null;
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
        return "Prefabs/Battle/UI/HeroLootRewardItem";
    }

}
