/*
 * A gem-priced lottery that is shown only until an expiry time measured on server time.
 * ConfirmPurchase picks the shortfall dialog or the confirm dialog. Purchase checks the balance
 * again and draws the loot first. It then deducts the gems, logs, saves, notifies the server and
 * loads the chest scene with that loot as an epic chest. The result dialog opens from the second
 * scene-load callback with the same loot list. Because there is no purchased flag, the lottery can
 * be bought repeatedly until it expires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PremiumLotteryItem : ShopItem
{
	private int GemsCost;
	private LootTable LotteryContent;
	/// <summary>
	/// Compared against GameLogic's server time, not the device clock.
	/// </summary>
	private DateTime ExpiryDate;
	private float LastOpened;

	private EquipmentRarity Rarity;

	public PremiumLotteryItem(string nameKey, int cost, DateTime expiryDate, LootTable lotteryContent, EquipmentRarity rarity) : base(nameKey)
	{
		GemsCost = cost;
		ExpiryDate = expiryDate;
		LotteryContent = lotteryContent;
		Rarity = rarity;
	}

	public override void ConfirmPurchase()
	{
		int balance = Player.Instance.GetResource(ResourceType.GEMS);
		if (GemsCost > balance)
		{
			MainMenuLogic.Instance.OpenDialog("NotEnoughCurrencyDialog");
			UIManager.Instance.SetSprite(UIManager.Instance.Find("NotEnoughCurrencyDialog/Image"), GetCostIcon());
			UIManager.Instance.SetCanvasText("NotEnoughCurrencyNeeded", GemsCost.ToString());
		}
		else
		{
			MainMenuLogic.Instance.OpenShopDialog("ConfirmLotteryDialog", this);
			UIManager.Instance.SetCanvasText("ConfirmLotteryNeeded", string.Format(TextManager.GetText("PurchaseCost"), balance, balance - GemsCost));
			UIManager.Instance.SetCanvasText("ConfirmLotteryDescription", string.Format(TextManager.GetText("ConfirmPurchaseDescription"), GetName()));
		}
	}

	public override bool Purchase()
	{
		int balance = Player.Instance.GetResource(ResourceType.GEMS);
		if (GemsCost <= balance)
		{
			// Drawn once, before the gems are deducted, and captured by the callback below, so the
			// chest scene and the result dialog show the same items.
			List<LootItem> loot = LotteryContent.DrawAndCollect();
			GameLogic.Instance.Player.AddResources(ResourceType.GEMS, -GemsCost);
			Analytics.Instance.GenericSendEvent("Purchase", "Timed Premium Lottery", GetID(), GemsCost, true);
			GameLogic.Instance.ScheduleSaveGame();
			ServerCommunication.Instance.PurchaseShopItem(GetID());
			MainMenuLogic.Instance.UpdateDisplayedNewCounts();
			// The chest state is filled before LoadScene, so it already holds this loot when the
			// first callback switches to CHEST.
			ChestGameState.Instance.Init(loot, GameLogic.Instance.GameStateManager.CurrentState, ChestType.EPIC);
			GameLogic.Instance.LoadScene("ChestScene", true, delegate
			{
				GameLogic.Instance.SetState(GameStateEnum.CHEST);
			}, delegate
			{
				MainMenuLogic.Instance.OpenLotteryResultDialog(loot);
			});
			return true;
		}
		return false;
	}

	public override string GetAvailableText()
	{
		return TextManager.GetText("EndsIn");
	}

	public override string GetAvailableTimer()
	{
		if (HasExpired())
		{
			return string.Empty;
		}
		// Remaining time is expiry minus server time, cut to whole seconds: 90.7 seconds left is
		// passed to SecondsToTimer as 90.
		string timer = UIManager.SecondsToTimer((int)(ExpiryDate - GameLogic.Instance.GetTimeOnServer()).TotalSeconds);
		return string.Format(TextManager.GetText("EndsInAbility"), timer);
	}

	public override bool DisplayItem()
	{
		return !HasExpired();
	}

	public override bool HasExpired()
	{
		// The test is strictly later, so at the exact expiry instant the item still counts as
		// live.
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
		return (float)GemsCost;
	}

	public override string GetCostString()
	{
		return GemsCost.ToString();
	}

	public override int GetItemType()
	{
		return (int)ShopItemType.PREMIUM_LOTTERY;
	}

	public override Sprite GetCostIcon()
	{
		return Money.GetResourceSprite(ResourceType.GEMS);
	}

	public override EquipmentRarity GetRarity()
	{
		return Rarity;
	}

	public override Sprite GetIcon()
	{
		return ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/Icons/Shop/EpicChest1");
	}

	public override bool CanPurchase()
	{
		// Uses the same test as Purchase, so false here means Purchase would also return false at
		// this balance.
		int balance = Player.Instance.GetResource(ResourceType.GEMS);
		if (GemsCost > balance)
		{
			return false;
		}
		return true;
	}
}
