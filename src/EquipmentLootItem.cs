/*
 * A loot reward naming a piece of equipment, with a min and max that default to 1 and are only
 * stored and written to JSON here. Drop and Collect are empty, and it reports no icon name.
 */
using UnityEngine;
using SimpleJSON;

public class EquipmentLootItem : LootItem
{
    protected string Name;
    protected float Min;
    protected float Max;

    public EquipmentLootItem(string name, float min = 1, float max = 1)
	{
	    Name = name;
	    Min = min;
	    Max = max;
    }

	public override JSONNode ToJSON()
	{
	    JSONNode json = ToJSONCore();
	    json["name"] = Name;
        json["min"].AsFloat = Min;
        json["max"].AsFloat = Max;
	    return json;
	}

    public override void Drop(DropContext dropContext)
    {
    }

	public override void Collect()
	{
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
        return null;
    }

    public override Sprite GetLootImage()
    {
        Sprite image = null;
        var iconResourcePath = GetIconName();
        if (iconResourcePath != null)
        {
            image = ResourceManager.Instance.LoadResource<Sprite>(iconResourcePath);
        }
        // GetIconName returns null, so no resource is loaded and this always returns null.
        return image;
    }

}
