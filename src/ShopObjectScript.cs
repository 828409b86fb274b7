/*
 * Drives one shop tile. InitShopObject copies the item's name, description, price, icons, rarity
 * and availability into whichever UI fields are assigned, and records whether the offer is timed.
 * LoopAction then either updates the availability text or, once a timed item has expired and
 * should no longer be shown, asks the shop to refresh. The pointer handlers share the Pressed flag
 * and press start time so that Update can turn a held press into a reward display, while a click
 * confirms the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ShopObjectScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
    /// <summary>
    /// Seconds a press must be held, in unscaled real time, before it counts as a long press.
    /// </summary>
    public static float PRESS_DURATION_THRESHOLD = 0.5f;

    protected GameState GameState;

    /// <summary>
    /// Set on pointer down and cleared by pointer up, pointer exit or a fired long press; Update
    /// reads it every frame.
    /// </summary>
    protected bool Pressed = false;
    protected float TimePressStarted;

    public IShopItem Item { get; private set; }
    protected bool CheckTime = false;

    [SerializeField] protected GameObject NameText;
    [SerializeField] protected GameObject DescriptionText;
    [SerializeField] protected GameObject CostText;
    [SerializeField] protected GameObject CostImage;
    [SerializeField] protected GameObject Image;
    [SerializeField] protected GameObject AvailableTimer;
    [SerializeField] protected GameObject AvailableText;
    [SerializeField] private GameObject RarityIcon;
    [SerializeField] private GameObject Background;
    [SerializeField] protected Button InfoButton;

    protected void Update() {
        // Uses realtimeSinceStartup, so Time.timeScale does not affect the hold. For example, a
        // press at 10.0 s fires on the first frame after 10.5 s. Clearing Pressed first makes it
        // fire only once per hold.
        if(Pressed && Time.realtimeSinceStartup - TimePressStarted > PRESS_DURATION_THRESHOLD) {
            Pressed = false;
            OnLongPress();
        }
    }

    public virtual void InitShopObject(GameObject gameObject, IShopItem item, GameState gameState) {
        Item = item;
        GameState = gameState;

        // Item and GameState are still stored for a null item, but no UI fields are filled.
        if(item == null) {
            return;
        }

        var name = item.GetName();

        // Every UI field is optional, and unassigned ones are skipped, so one script can serve
        // tiles with different layouts.
        if(NameText) {
            UIManager.Instance.SetCanvasText(NameText, name);
        }

        if (DescriptionText) {
            UIManager.Instance.SetCanvasText(DescriptionText, item.GetDescription());
        }

        if (CostText) {
            UIManager.Instance.SetCanvasText(CostText, item.GetCostString());
        }

        if (CostImage) {
            var CostIconSprite = item.GetCostIcon();
            if (CostIconSprite != null) {
                UIManager.Instance.SetSprite(CostImage, CostIconSprite);
            } else {
                UIManager.Instance.EnableObject(CostImage, false);
            }
        }

        if (Image) {
            var iconSprite = item.GetIcon();
            if(iconSprite != null) {
                UIManager.Instance.SetSprite(Image, iconSprite);
            }
        }

        if (AvailableText) {
            UIManager.Instance.SetCanvasText(AvailableText, item.GetAvailableText());
        }

        if(AvailableTimer) {
            UIManager.Instance.SetCanvasText(AvailableTimer, item.GetAvailableTimer());
        }

        if(RarityIcon) {
            UIManager.Instance.SetSprite(RarityIcon, PreparationDialogs.GetRarityIcon(item.GetRarity()));
        }

        // Items that cannot be bought get the off-state button background.
        if(Background && !item.CanPurchase()) {
            UIManager.Instance.SetSprite(Background, ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/simpleButtonOff_9s"));
        }

        // Only timed items are polled by LoopAction.
        CheckTime = item.IsTimedItem();

        if (InfoButton) {
            InfoButton.onClick.AddListener(() => {
                item.DisplayRewards();
            });
        }
    }

    public virtual void LoopAction() {
        if (CheckTime) {
            // An expired item that should no longer be displayed schedules a shop refresh;
            // otherwise only the availability text and timer are rewritten.
            if (Item.HasExpired() && !Item.DisplayItem()) {
                ShopGameState.Instance.ScheduleRefresh();
            } else {
                if (AvailableText) {
                    UIManager.Instance.SetCanvasText(AvailableText, Item.GetAvailableText());
                }

                if (AvailableTimer) {
                    UIManager.Instance.SetCanvasText(AvailableTimer, Item.GetAvailableTimer());
                }
            }
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData) {
        Item.ConfirmPurchase();
        // In battle, the gems purchase dialog is closed after the purchase is confirmed.
        if (GameState.GetName() == GameStateEnum.BATTLE) {
            BattleLogic.Instance.CloseGemsPurchaseDialog();
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        TimePressStarted = Time.realtimeSinceStartup;
        Pressed = true;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        Pressed = false;
    }

    /// <summary>
    /// Dragging off the tile cancels a pending long press.
    /// </summary>
    public virtual void OnPointerExit(PointerEventData eventData) {
        Pressed = false;
    }

    protected virtual void OnLongPress() {
        Item.DisplayRewards();
    }
}
