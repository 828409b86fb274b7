/*
 * Shop entry for an ability. After the shared shop setup, it shows the template's activation cost
 * in the assigned holder, against an empty resource set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AbilityShopObjectScript : ShopObjectScript, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
    [SerializeField]
    private GameObject ResourceCostHolder = null;

    public override void InitShopObject(GameObject gameObject, IShopItem item, GameState gameState) {
        base.InitShopObject(gameObject, item, gameState);

        ActiveAbilityTemplate ability = item.GetAbilityTemplate();

        if (ability != null && ResourceCostHolder) {
            Battle.SetAbilityCosts(ResourceCostHolder, ability.ActivationCost, AbilityResources.EMPTY);
        }
    }
}
