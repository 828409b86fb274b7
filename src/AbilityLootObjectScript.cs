/*
 * Extends the base loot row setup for ability rewards: after the shared name and image are set, it
 * fills in the activation cost and a rarity icon, but only when the item has an ability template.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityLootObjectScript : LootObjectScript
{
    [SerializeField]
    private GameObject ResourceCostHolder = null;

    [SerializeField]
    private GameObject RarityIcon = null;

    public override void InitObject(LootItem lootItem)
    {
        base.InitObject(lootItem);
        ActiveAbilityTemplate lootItemAsAbility = lootItem.GetAbilityTemplate();
        if (lootItemAsAbility != null)
        {
            if (ResourceCostHolder)
            {
                // Only the activation cost is shown; the second cost slot gets
                // AbilityResources.EMPTY.
                Battle.SetAbilityCosts(ResourceCostHolder, lootItemAsAbility.ActivationCost, AbilityResources.EMPTY);
            }

            if (RarityIcon)
            {
                UIManager.Instance.SetSprite(RarityIcon, PreparationDialogs.GetRarityIcon(lootItemAsAbility.Rarity));
            }
        }
    }
}
