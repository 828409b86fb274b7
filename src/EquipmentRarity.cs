/// <summary>
/// Five rarity grades, numbered 0 (COMMON) to 4 (MYTHICAL) in declaration order.
/// </summary>
public enum EquipmentRarity
{
	COMMON, UNCOMMON, EXOTIC, UNIQUE, MYTHICAL
}
