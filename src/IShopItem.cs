/*
 * Describes a purchasable shop entry: its display text and icons, its cost and currency icon, its
 * purchase state and steps, timing text for timed items, and the ability template, prefab and
 * rarity it carries.
 */
using UnityEngine;

public interface IShopItem
{
	string GetName();
	string GetDescription();
	string GetNameKey();
	string GetID();
	void ConfirmPurchase();
	bool Purchase();
	float GetCost();
	string GetCostString();
	int GetItemType();
	bool IsTimedItem();
	string GetAvailableText();
	string GetAvailableTimer();
	void SetLastOpened(int seconds);
	void SetPurchased(bool purchased);
	bool GetPurchased();
	bool HasExpired();
	bool DisplayItem();
	bool CanPurchase();
	void DisplayRewards();
	Sprite GetCostIcon();
	Sprite GetIcon();
	ActiveAbilityTemplate GetAbilityTemplate();
	string GetPrefabName();
	EquipmentRarity GetRarity();
}
