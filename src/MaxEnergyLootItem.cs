/*
 * Reward that raises the player's maximum energy by a fixed Amount when collected; dropping it
 * into the world does nothing. It inherits Draw from LootItem, so it always draws itself. It shows
 * under the Energy label with a fixed atlas icon.
 */
using SimpleJSON;
using UnityEngine;

public class MaxEnergyLootItem : LootItem
{
    protected int Amount;

    public MaxEnergyLootItem(int amount)
    {
        this.Amount = amount;
    }

    public override JSONNode ToJSON()
    {
        JSONNode jsonNode = this.ToJSONCore();
        // Only the amount is written, and no 'class' tag is added.
        jsonNode["amount"].AsInt = this.Amount;
        return jsonNode;
    }

    public override void Drop(DropContext dropContext)
    {

    }

    public override void Collect()
    {
        EnergyManager.Instance.AddMaxEnergy(Amount);
    }

    public override string GetString()
    {
		return string.Format("{0}: {1}", TextManager.GetText("Energy"), this.Amount);
    }

	public override string GetName()
	{
        return TextManager.GetText("Energy");
	}

    public override string GetIconName()
    {
        return null;
    }

    public override Sprite GetLootImage()
    {
        return ResourceManager.Instance.LoadSprite("Textures/UI/atlas", "atlas_56");
    }
}
