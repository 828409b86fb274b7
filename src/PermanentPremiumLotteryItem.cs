/*
 * A gem-priced lottery that never sets Purchased, so it can be bought again whenever the balance
 * covers the cost. ConfirmPurchase shows the shortfall dialog or the confirm dialog. Purchase
 * deducts the gems, draws from the loot table and shows the result dialog directly. It then logs,
 * saves, notifies the server and updates the new-item counts.
 */
using UnityEngine;

public class PermanentPremiumLotteryItem : ShopItem
{
	private int GemsCost;
	private LootTable LotteryContent;

	public PermanentPremiumLotteryItem(string nameKey, int cost, LootTable lotteryContent) : base(nameKey)
	{
		GemsCost = cost;
		LotteryContent = lotteryContent;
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
		// No purchased flag is consulted; the only gate is that the cost does not exceed the gem
		// balance.
		if (GemsCost <= balance)
		{
			GameLogic.Instance.Player.AddResources(ResourceType.GEMS, -GemsCost);
			// The draw runs after the gems are taken, and its result goes straight to the result
			// dialog with no chest scene.
			MainMenuLogic.Instance.OpenLotteryResultDialog(LotteryContent.DrawAndCollect());
			Analytics.Instance.GenericSendEvent("Purchase", "Permanent Premium Lottery", GetID(), GemsCost, true);
			GameLogic.Instance.ScheduleSaveGame();
			ServerCommunication.Instance.PurchaseShopItem(GetID());
			MainMenuLogic.Instance.UpdateDisplayedNewCounts();
			return true;
		}
		return false;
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
}
