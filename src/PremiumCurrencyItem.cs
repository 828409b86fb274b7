/// <summary>
/// Shop item that reports a sale to analytics, then adds its gem count to the player; the cost is
/// only stored and reported, and Purchase always returns true.
/// </summary>
public class PremiumCurrencyItem : ShopItem
{
	private float Cost;
	private int Gems;

	public PremiumCurrencyItem(string nameKey, float cost, int gems) : base(nameKey)
	{
		Cost = cost;
		Gems = gems;
	}

	public override void ConfirmPurchase()
	{
		// Confirming skips any extra check and buys at once.
		Purchase();
	}

	public override bool Purchase()
	{
		Analytics.Instance.GenericSendEvent("Purchase", "Premium Currency", GetID(), Gems, true);
		// The transaction ID is "Transaction" plus a random integer from 0 to 999998.
		Analytics.Instance.GenericSendGoogleTransaction("Transaction" + UnityEngine.Random.Range(0, 999999), GetID(), GetID(), "Premium Currency", Cost, Gems);
		Player.Instance.AddResources(ResourceType.GEMS, Gems);
		return true;
	}

	public override float GetCost()
	{
		return Cost;
	}

	public override string GetCostString()
	{
		return Cost.ToString();
	}

	public override int GetItemType()
	{
		return (int)ShopItemType.PREMIUM_ENERGY;
	}
}
