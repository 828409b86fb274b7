/*
 * A gold-priced lottery with no purchased flag or expiry, so it can be bought again whenever gold
 * covers the cost. ConfirmPurchase chooses the shortfall dialog or the confirm dialog. Purchase
 * draws the loot, takes the gold, logs, saves and notifies the server. It then loads the chest
 * scene as a rare chest and opens the result dialog from the second load callback with the same
 * loot. The rarity comes from the constructor, not from the loot.
 */
using System.Collections.Generic;
using UnityEngine;

public class StandardLotteryItem : ShopItem
{
	private int GoldCost;
	private LootTable LotteryContent;
	private EquipmentRarity Rarity;

	public StandardLotteryItem(string nameKey, int cost, LootTable lotteryContent, EquipmentRarity rarity) : base(nameKey)
	{
		GoldCost = cost;
		LotteryContent = lotteryContent;
		Rarity = rarity;
	}

	public override void ConfirmPurchase()
	{
		int balance = Player.Instance.GetResource(ResourceType.GOLD);
		if (GoldCost > balance)
		{
			MainMenuLogic.Instance.OpenDialog("NotEnoughCurrencyDialog");
			UIManager.Instance.SetSprite(UIManager.Instance.Find("NotEnoughCurrencyDialog/Image"), GetCostIcon());
			UIManager.Instance.SetCanvasText("NotEnoughCurrencyNeeded", GoldCost.ToString());
		}
		else
		{
			MainMenuLogic.Instance.OpenShopDialog("ConfirmLotteryDialog", this);
			UIManager.Instance.SetCanvasText("ConfirmLotteryNeeded", string.Format(TextManager.GetText("PurchaseCost"), balance, balance - GoldCost));
			UIManager.Instance.SetCanvasText("ConfirmLotteryDescription", string.Format(TextManager.GetText("ConfirmPurchaseDescription"), GetName()));
		}
	}

	public override bool Purchase()
	{
		int balance = Player.Instance.GetResource(ResourceType.GOLD);
		if (GoldCost <= balance)
		{
			// Drawn once and captured by the callback, so the chest scene and the result dialog
			// show the same items.
			List<LootItem> loot = LotteryContent.DrawAndCollect();
			GameLogic.Instance.Player.AddResources(ResourceType.GOLD, -GoldCost);
			// Analytics receives NameKey rather than GetID(); the two stay equal because this
			// class never reassigns ID.
			Analytics.Instance.GenericSendEvent("Purchase", "Gold Lottery", NameKey, GoldCost, true);
			GameLogic.Instance.ScheduleSaveGame();
			ServerCommunication.Instance.PurchaseShopItem(GetID());
			ChestGameState.Instance.Init(loot, GameLogic.Instance.GameStateManager.CurrentState, ChestType.RARE);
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

	public override float GetCost()
	{
		return GoldCost;
	}

	public override string GetCostString()
	{
		return GoldCost.ToString();
	}

	public override int GetItemType()
	{
		return (int)ShopItemType.GOLD_LOTTERY;
	}

	public override Sprite GetCostIcon()
	{
		return Money.GetResourceSprite(ResourceType.GOLD);
	}

	public override EquipmentRarity GetRarity()
	{
		return Rarity;
	}

	public override Sprite GetIcon()
	{
		return ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/Icons/Shop/RareChest1");
	}

	public override bool CanPurchase()
	{
		int balance = Player.Instance.GetResource(ResourceType.GOLD);
		// Uses the same test as Purchase, so a cost equal to the balance still counts as
		// affordable.
		if (GoldCost > balance)
		{
			return false;
		}
		return true;
	}
}
