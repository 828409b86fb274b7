/*
 * A one-time shop item that trades gems for a permanent rise in maximum energy. ConfirmPurchase
 * checks the gem balance and opens either the not-enough-currency dialog or the confirm dialog,
 * passing itself to OpenShopDialog. Purchase checks the balance again, marks the item bought,
 * deducts the gems and raises max energy. It then logs analytics, schedules a save, tells the
 * server and schedules a shop refresh. Once Purchased is set, DisplayItem hides the item and both
 * purchase paths do nothing.
 */
using UnityEngine;

public class MaxEnergyLotteryItem : ShopItem
{
	private int GemsCost;
	private int Energy;

	public MaxEnergyLotteryItem(string nameKey, int cost, int energy) : base(nameKey)
	{
		GemsCost = cost;
		Energy = energy;
	}

	public override void ConfirmPurchase()
	{
		if (!Purchased)
		{
			int balance = Player.Instance.GetResource(ResourceType.GEMS);
			if (GemsCost > balance)
			{
				MainMenuLogic.Instance.OpenDialog("NotEnoughCurrencyDialog");
				UIManager.Instance.SetCanvasText("NotEnoughCurrencyNeeded", GemsCost.ToString());
				UIManager.Instance.SetSprite(UIManager.Instance.Find("NotEnoughCurrencyDialog/Image"), GetCostIcon());
			}
			else
			{
				MainMenuLogic.Instance.OpenShopDialog("ConfirmLotteryDialog", this);
				// The confirm text shows the current balance and the balance after paying: 120
				// gems and a cost of 50 show 120 and 70.
				UIManager.Instance.SetCanvasText("ConfirmLotteryNeeded", string.Format(TextManager.GetText("PurchaseCost"), balance, balance - GemsCost));
				UIManager.Instance.SetCanvasText("ConfirmLotteryDescription", string.Format(TextManager.GetText("ConfirmPurchaseDescription"), GetName()));
			}
		}
	}

	public override bool Purchase()
	{
		if (!Purchased)
		{
			int balance = Player.Instance.GetResource(ResourceType.GEMS);
			// The balance is tested again here rather than relying on ConfirmPurchase, so a short
			// balance returns false with nothing changed. A cost equal to the balance passes and
			// leaves zero.
			if (GemsCost <= balance)
			{
				// Set before the other effects, so any repeat call returns false and DisplayItem
				// stops showing the item.
				SetPurchased(true);
				GameLogic.Instance.Player.AddResources(ResourceType.GEMS, -GemsCost);
				EnergyManager.Instance.AddMaxEnergy(Energy);
				Analytics.Instance.GenericSendEvent("Purchase", "Max Energy Increase", GetID(), GemsCost, true);
				GameLogic.Instance.ScheduleSaveGame();
				ServerCommunication.Instance.PurchaseShopItem(GetID());
				ShopGameState.Instance.ScheduleRefresh();
				return true;
			}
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
		return (int)ShopItemType.PREMIUM_ENERGY;
	}

	public override void SetPurchased(bool purchased)
	{
		Purchased = purchased;
	}

	public override bool DisplayItem()
	{
		return !Purchased;
	}

	public override void DisplayRewards()
	{
		MainMenuLogic.Instance.OpenDialog("ShopItemInfoShortDialog");
		UIManager.Instance.SetCanvasText("ShopItemInfoShortDialog/ShopItemInfoShortDescription", TextManager.GetText(NameKey + "Description"));
		int balance = Player.Instance.GetResource(ResourceType.GEMS);
		if (GemsCost > balance)
		{
			// When the player is short, the second number is the shortfall: 30 gems against a cost
			// of 50 shows 30 and 20.
			UIManager.Instance.SetCanvasText("ShopItemInfoShortDialog/ShopItemInfoShortNeeded", string.Format(TextManager.GetText("PurchaseCostNotEnough"), balance, GemsCost - balance));
		}
		else
		{
			UIManager.Instance.SetCanvasText("ShopItemInfoShortDialog/ShopItemInfoShortNeeded", string.Format(TextManager.GetText("PurchaseCost"), balance, balance - GemsCost));
		}
	}

	public override Sprite GetCostIcon()
	{
		return Money.GetResourceSprite(ResourceType.GEMS);
	}
}
