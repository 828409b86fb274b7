/*
 * Base for every shop entry here. It holds the name key, an ID that starts equal to the name key,
 * and a purchased flag, and it supplies defaults that subclasses override. Name and description
 * are looked up in TextManager by the key, and by the key plus a Description suffix. Subclasses
 * must supply ConfirmPurchase and Purchase. By default an item costs nothing, is untimed, is
 * always displayed and purchasable, and reads as expired.
 */
using UnityEngine;

public abstract class ShopItem : IShopItem
{
	protected string NameKey;
	protected string ID;
	protected bool Purchased;

	public ShopItem(string nameKey)
	{
		NameKey = nameKey;
		// Subclasses may reassign ID after this, as the rotating ability item does.
		ID = nameKey;
	}

	public string GetName()
	{
		return TextManager.GetText(NameKey);
	}

	public string GetDescription()
	{
		return TextManager.GetText(NameKey + "Description");
	}

	public string GetNameKey()
	{
		return NameKey;
	}

	public string GetID()
	{
		return ID;
	}

	public virtual float GetCost()
	{
		return 0;
	}

	public virtual string GetCostString()
	{
		return string.Empty;
	}

	public virtual int GetItemType()
	{
		return (int)ShopItemType.NONE;
	}

	public virtual bool IsTimedItem()
	{
		return false;
	}

	public virtual string GetAvailableText()
	{
		return string.Empty;
	}

	public virtual string GetAvailableTimer()
	{
		return string.Empty;
	}

	public virtual void SetLastOpened(int seconds)
	{

	}

	public virtual void SetPurchased(bool purchased)
	{
		Purchased = purchased;
	}

	public virtual bool GetPurchased()
	{
		return Purchased;
	}

	/// <summary>
	/// Defaults to true, so an item that does not track time reads as expired.
	/// </summary>
	public virtual bool HasExpired()
	{
		return true;
	}

	public virtual bool DisplayItem()
	{
		return true;
	}

	public virtual bool CanPurchase()
	{
		return true;
	}

	public virtual void DisplayRewards()
	{

	}

	public abstract void ConfirmPurchase();
	public abstract bool Purchase();

	public virtual Sprite GetCostIcon()
	{
		return null;
	}

	public virtual Sprite GetIcon()
	{
		return null;
	}

	public virtual ActiveAbilityTemplate GetAbilityTemplate()
	{
		return null;
	}

	public virtual EquipmentRarity GetRarity()
	{
		return EquipmentRarity.COMMON;
	}

	public virtual string GetPrefabName()
	{
		return "Prefabs/UI/MainMenu/ShopScreen/ShopListItem";
	}
}
