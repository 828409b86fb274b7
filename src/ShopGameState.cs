/*
 * Game state for the shop screen, which lists ShopDatabase items as spawned rows and turns a row
 * click into a purchase confirmation. Rebuilds are deferred: ScheduleRefresh sets a flag and the
 * next LoopAction rebuilds the list. On each GameLogic.Periodic(0.5f, 0f) tick, LoopAction also
 * updates the rows and asks ShopDatabase to start the next rotation if needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopGameState : GameState
{
    private GameObject ShopList;
    private ScrollRect ShopScrollRect;

    public ShopItem SelectedItem;
    private List<GameObject> ShopListItems = new List<GameObject>();
    /// <summary>
    /// Kept parallel to ShopListItems, one script per spawned row, in display order.
    /// </summary>
    private List<ShopObjectScript> ShopScripts = new List<ShopObjectScript>();

    /// <summary>
    /// True while RefreshShopList runs, and the periodic row update is skipped while it is set.
    /// </summary>
    private bool Refreshing = false;
    private bool IsRefreshScheduled = false;

    public static ShopGameState Instance
    {
        get
        {
            // Looked up in the manager on each access; the as cast yields null when the result is
            // not a ShopGameState.
            return GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.SHOP) as ShopGameState;
        }
    }

    // Constructor
    public ShopGameState(GameStateManager manager) : base (manager)
    {
        ShopList = UIManager.Instance.Find("ShopList");
        // GameObject.Find only returns active objects.
        ShopScrollRect = GameObject.Find("ShopHolder").GetComponent<ScrollRect>();
        UIManager.Instance.EnableObject("ShopScreen", false);
    }

    // Get the game state for this object
    public override GameStateEnum GetName()
    {
        return GameStateEnum.SHOP;
    }

    // Entry Action
    public override bool EntryAction()
    {
        UIManager.Instance.EnableObject("ShopScreen", true);
        SoundManager.Instance.SetBackgroundMusic(SoundManager.Instance.Menu_Music);
        SoundManager.Instance.PauseBackground(false);

        // The list is rebuilt on the next LoopAction, not here.
        ScheduleRefresh();

        UIManager.Instance.EnableObject("MainMenuShop", false);
		UIManager.Instance.ToggleCanvasGroup("ShopScreen", true);
		return true;
    }

	// Loop Action
	public override bool LoopAction()
	{
        if (IsRefreshScheduled) {
            // The flag is cleared before the rebuild, so a ScheduleRefresh made during it still
            // triggers a later rebuild.
            IsRefreshScheduled = false;
            RefreshShopList();
        }

        if (!Refreshing && GameLogic.Periodic(0.5f, 0f)) {
            foreach (var script in ShopScripts) {
                script.LoopAction();
                // Row updates stop at the first row whose item no longer reports DisplayItem,
                // leaving later rows untouched until the next tick; the rotation check still runs.
                if (!script.Item.DisplayItem ()) {
                    break;
                }
            }
            ShopDatabase.Instance.StartNextRotationIfNecessary ();
        }

		return true;
	}

    // Exit Action
    public override bool ExitAction()
    {
        UIManager.Instance.EnableObject("MainMenuShop", true);

        UIManager.Instance.ToggleCanvasGroup("ShopScreen", false);
        UIManager.Instance.EnableObject("ShopScreen", false);
        return true;
    }

    public void ScheduleRefresh() {
        IsRefreshScheduled = true;
    }

    private void RefreshShopList()
    {
        Refreshing = true;
        List<IShopItem> shopItemList = ShopDatabase.Instance.GetShopItems();
        // Sorted by item type, then cost, then name; within one type a lower cost comes first, and
        // ties fall back to name.
        shopItemList = shopItemList.OrderBy(a => a.GetItemType()).ThenBy(a => a.GetCost()).ThenBy(a => a.GetName()).ToList();
        ShopListItems.ForEach(go => UnityEngine.Object.Destroy(go));
        ShopListItems.Clear();
        ShopScripts.Clear();
		foreach(IShopItem shopItem in shopItemList)
		{
		    // Items with DisplayItem false get no row, so ShopScripts covers only displayed items.
		    if (shopItem.DisplayItem())
		    {
                GameObject shopObject = ResourceManager.Instance.SpawnResource(shopItem.GetPrefabName());
                shopObject.transform.SetParent(ShopList.transform);
                shopObject.transform.localScale = GameLogic.AutoLocalScale;
                shopObject.transform.localPosition = Vector3.zero;
                ShopObjectScript shopObjectScript = shopObject.GetComponent<ShopObjectScript>();
                ShopScripts.Add(shopObjectScript);
                shopObjectScript.InitShopObject(shopObject, shopItem, this);
                ShopListItems.Add(shopObject);
            }
		}
		// (0,0) is the bottom-left corner in ScrollRect's normalized coordinates.
		ShopScrollRect.normalizedPosition = new Vector2(0, 0);
        Refreshing = false;
    }

    public void DeselectAllItems()
    {
        foreach (var go in ShopListItems)
        {
            UIManager.Instance.SetButtonColorMultiplier(go, 1f);
        }
    }

    public override void ShopItemClick(ShopItem item, GameObject gameObject)
    {
        // A click goes straight to the item's purchase confirmation; SelectedItem and row
        // highlighting are left unchanged.
        item.ConfirmPurchase();
    }

    public override void ShopItemLongPressed(ShopItem item, GameObject gameObject)
    {
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles result)
    {
        GameLogic.Instance.LoadSoundAssetBundles(result);
    }
}
