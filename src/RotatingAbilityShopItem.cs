/*
 * A gold-priced offer of one named ability, sold once and shown until an expiry on server time.
 * The constructor wraps the ability name in an AbilityLootItem that serves as the loot table, and
 * replaces the base ID with a separate id. ConfirmPurchase shows an already-bought notice once
 * Purchased is set; otherwise it shows the shortfall dialog or the confirm dialog. Purchase marks
 * the item bought, takes the gold, draws the ability and opens the result dialog. It then logs,
 * saves, notifies the server and schedules a shop refresh. After purchase the offer stays listed,
 * with a sold-out timer, until it expires.
 */
using System;
using UnityEngine;

internal class RotatingAbilityShopItem : ShopItem
{
	private int GoldCost;
	private DateTime ExpiryDate;
	private string AbilityName;
	private LootTable LotteryContent;

	public RotatingAbilityShopItem(string nameKey, string id, int goldCost, DateTime expiryDate, string abilityName) : base(nameKey)
	{
		GoldCost = goldCost;
		ExpiryDate = expiryDate;
		AbilityName = abilityName;
		// GetIcon later casts this field back to AbilityLootItem, which holds because this is the
		// only place it is assigned.
		LotteryContent = new AbilityLootItem(AbilityName);
		// Overrides the name-key default set by the base constructor, so analytics and the server
		// purchase call use this id.
		ID = id;
	}

	public override void ConfirmPurchase()
	{
		if (!Purchased)
		{
			int balance = Player.Instance.GetResource(ResourceType.GOLD);
			if (GoldCost > balance)
			{
				UIManager.Instance.SetSprite(UIManager.Instance.Find("NotEnoughCurrencyDialog/Image"), GetCostIcon());
				UIManager.Instance.SetCanvasText("NotEnoughCurrencyNeeded", GoldCost.ToString());
				MainMenuLogic.Instance.OpenDialog("NotEnoughCurrencyDialog");
			}
			else
			{
				MainMenuLogic.Instance.OpenShopDialog("ConfirmLotteryDialog", this);
				UIManager.Instance.SetCanvasText("ConfirmLotteryNeeded", string.Format(TextManager.GetText("PurchaseCost"), balance, balance - GoldCost));
				UIManager.Instance.SetCanvasText("ConfirmLotteryDescription", string.Format(TextManager.GetText("ConfirmPurchaseDescription"), GetName()));
			}
		}
		else
		{
			// Reached once Purchased is true, whether it was set by Purchase or by an outside call
			// to SetPurchased.
			GenericDialogs.ShowGenericOKDialog(TextManager.GetText("AlreadyBought"), "Ok", null);
		}
	}

	public override bool Purchase()
	{
		if (!Purchased)
		{
			int balance = Player.Instance.GetResource(ResourceType.GOLD);
			if (GoldCost <= balance)
			{
				// Set first, so a repeat call returns false and ConfirmPurchase shows the
				// already-bought notice.
				SetPurchased(true);
				GameLogic.Instance.Player.AddResources(ResourceType.GOLD, -GoldCost);
				MainMenuLogic.Instance.OpenLotteryResultDialog(LotteryContent.DrawAndCollect());
				Analytics.Instance.GenericSendEvent("Purchase", "Rotating Ability", GetID(), GoldCost, true);
				GameLogic.Instance.ScheduleSaveGame();
				ServerCommunication.Instance.PurchaseShopItem(GetID());
				MainMenuLogic.Instance.UpdateDisplayedNewCounts();
				ShopGameState.Instance.ScheduleRefresh();
				return true;
			}
		}
		return false;
	}

	public override string GetAvailableText()
	{
		return string.Empty;
	}

	public override string GetAvailableTimer()
	{
		// Computed before the purchased check because both messages show time to expiry: 3600
		// seconds left feeds the same timer into either text.
		string timer = UIManager.SecondsToTimer((int)(ExpiryDate - GameLogic.Instance.GetTimeOnServer()).TotalSeconds);
		if (Purchased)
		{
			return string.Format(TextManager.GetText("SoldOutAbility"), timer);
		}
		return string.Format(TextManager.GetText("EndsInAbility"), timer);
	}

	/// <summary>
	/// Ignores Purchased, so a bought offer stays listed until expiry.
	/// </summary>
	public override bool DisplayItem()
	{
		return !HasExpired();
	}

	public override bool HasExpired()
	{
		if (GameLogic.Instance.GetTimeOnServer() > ExpiryDate)
		{
			return true;
		}
		return false;
	}

	public override bool IsTimedItem()
	{
		return true;
	}

	public override float GetCost()
	{
		return (float)GoldCost;
	}

	public override string GetCostString()
	{
		return GoldCost.ToString();
	}

	public override int GetItemType()
	{
		return (int)ShopItemType.PREMIUM_LOTTERY;
	}

	public override Sprite GetCostIcon()
	{
		return Money.GetResourceSprite(ResourceType.GOLD);
	}

	public override Sprite GetIcon()
	{
		return (LotteryContent as AbilityLootItem).GetLootImage();
	}

	public override ActiveAbilityTemplate GetAbilityTemplate()
	{
		return AbilityDatabase.Instance.Get(AbilityName);
	}

	public override string GetPrefabName()
	{
		return "Prefabs/UI/MainMenu/ShopScreen/AbilityShopListItem";
	}

	public override EquipmentRarity GetRarity()
	{
		// Falls back to COMMON when the database returns no template for the ability name.
		ActiveAbilityTemplate template = GetAbilityTemplate();
		if (template != null)
		{
			return template.Rarity;
		}
		return EquipmentRarity.COMMON;
	}

	public override bool CanPurchase()
	{
		int balance = Player.Instance.GetResource(ResourceType.GOLD);
		// False once the offer is bought or when gold falls short, matching the two guards in
		// Purchase.
		if (Purchased || GoldCost > balance)
		{
			return false;
		}
		return true;
	}
}
