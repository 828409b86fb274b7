/*
 * A gem-priced XP boost whose active window is measured in seconds of Time.realtimeSinceStartup.
 * LastOpened marks when the boost began, and the boost counts as active while the clock is within
 * Cooldown seconds of that moment. HasExpired, GetAvailableText, GetAvailableTimer and
 * ConfirmPurchase all rely on that window. Purchase deducts the gems, applies the boost to the
 * player, saves, stamps LastOpened and notifies the server. SetLastOpened restores a running boost
 * from a count of elapsed seconds and applies the boost again.
 */
using UnityEngine;

public class XPLotteryItem : ShopItem
{
	private int GemsCost;
	private float XPBoost;
	private int Cooldown;
	private float LastOpened;

	public XPLotteryItem(string nameKey, int cost, float xpBoost, int cooldown) : base(nameKey)
	{
		GemsCost = cost;
		XPBoost = xpBoost;
		Cooldown = cooldown;
		// Starting one full cooldown in the past makes the window end at clock 0, so the item is
		// available as soon as realtimeSinceStartup is above zero.
		LastOpened = -Cooldown;
	}

	public override void ConfirmPurchase()
	{
		int balance = Player.Instance.GetResource(ResourceType.GEMS);
		// While a boost is running this method does nothing, and no dialog opens.
		if (Time.realtimeSinceStartup > LastOpened + Cooldown)
		{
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
	}

	public override bool Purchase()
	{
		int balance = Player.Instance.GetResource(ResourceType.GEMS);
		if (GemsCost <= balance)
		{
			GameLogic.Instance.Player.AddResources(ResourceType.GEMS, -GemsCost);
			GameLogic.Instance.Player.SetXPBoost(XPBoost, this);
			Analytics.Instance.GenericSendEvent("Purchase", "Temporary XP Boost", NameKey, GemsCost, true);
			GameLogic.Instance.ScheduleSaveGame();
			// The window runs from this moment: bought at 100 s with a 600 s cooldown, the boost
			// expires once the clock passes 700.
			LastOpened = Time.realtimeSinceStartup;
			ServerCommunication.Instance.PurchaseShopItem(GetID());
			ShopGameState.Instance.ScheduleRefresh();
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
		return (int)ShopItemType.XP_BOOST;
	}

	public override bool IsTimedItem()
	{
		return true;
	}

	public override string GetAvailableText()
	{
		if (HasExpired())
		{
			return string.Empty;
		}
		return TextManager.GetText("XPBoostActive");
	}

	public override string GetAvailableTimer()
	{
		if (HasExpired())
		{
			return string.Empty;
		}
		// Seconds left, rounded: with LastOpened 100, Cooldown 600 and the clock at 250.4, the
		// value is 449.6 and is shown as 450.
		int seconds = Mathf.RoundToInt(LastOpened - Time.realtimeSinceStartup + Cooldown);
		return UIManager.SecondsToString(seconds);
	}

	public override bool HasExpired()
	{
		if (Time.realtimeSinceStartup > LastOpened + Cooldown)
		{
			return true;
		}
		return false;
	}

	public override void SetLastOpened(int seconds)
	{
		// Stored as a negative so the window ends at Cooldown minus seconds on this session's
		// clock. With Cooldown 600 and seconds 200, the boost stays active until 400 s after
		// startup.
		LastOpened = -seconds;
		GameLogic.Instance.Player.SetXPBoost(XPBoost, this);
	}

	public override void DisplayRewards()
	{
		MainMenuLogic.Instance.OpenDialog("ShopItemInfoShortDialog");
		UIManager.Instance.SetCanvasText("ShopItemInfoShortDialog/ShopItemInfoShortDescription", TextManager.GetText(NameKey + "Description"));
		int balance = Player.Instance.GetResource(ResourceType.GEMS);
		if (GemsCost > balance)
		{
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
