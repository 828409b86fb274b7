/*
 * Game state for the party screen, which lists the player's owned weapons or abilities under two
 * tabs and handles selecting, upgrading and destroying them. List rebuilds are deferred: SwitchTab
 * and DestroyEquipment only set ShouldRefreshList, and the next LoopAction does the rebuild. A
 * rebuild clears the selection, destroys the spawned rows and respawns them from the player's
 * collections. New-item markers of a tab are cleared when that tab or the screen is left, and both
 * this screen's badges and the main menu counters are then updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PartyGameState : GameState
{
    public PartyTabEnum CurrentTab;
    private int SelectedAbilityIndex = -1;
    private Equipment SelectedEquipment;
    private ActiveAbility SelectedAbility;
    /// <summary>
    /// Parent transform for spawned rows; EquipmentItems tracks those rows so the next rebuild can
    /// destroy them.
    /// </summary>
    private GameObject EquipmentList;
    private ScrollRect EquipmentScrollRect;
    private List<GameObject> EquipmentItems = new List<GameObject>();

    /// <summary>
    /// Set by ScheduleRefreshList and consumed by LoopAction, so several requests between two
    /// LoopAction calls cause a single rebuild.
    /// </summary>
    private bool ShouldRefreshList;

    // Constructor
    public PartyGameState(GameStateManager manager) : base (manager)
    {
        // Both UI objects are looked up once here, and GetComponent is called directly on the
        // holder's result, so it must exist when the state is built.
        EquipmentList = UIManager.Instance.Find("EquipmentList");
        EquipmentScrollRect = UIManager.Instance.Find("EquipmentHolder").GetComponent<ScrollRect>();
    }
    // Get the game state for this object
    public override GameStateEnum GetName()
    {
        return GameStateEnum.PARTY;
    }

    // Entry Action
    public override bool EntryAction()
    {
        UIManager.Instance.EnableObject("MainMenuParty", false);
        UIManager.Instance.ToggleCanvasGroup("PartyScreen", true);

        // clearNewIcons is false on entry, so merely opening the screen clears no markers; the
        // list rebuild is only scheduled here.
        SwitchTab(PartyTabEnum.WEAPON, false, true);

        UpdateDisplayedNewCounts ();
        return true;
    }

	// Loop Action
	public override bool LoopAction()
	{
        // The flag is cleared after RefreshList, so a ScheduleRefreshList call made during the
        // rebuild is dropped.
        if (ShouldRefreshList) {
            RefreshList();
            ShouldRefreshList = false;
        }
	    return true;
	}

    // Exit Action
    public override bool ExitAction()
    {
        UIManager.Instance.EnableObject("MainMenuParty", true);
        UIManager.Instance.ToggleCanvasGroup("PartyScreen", false);

        // Only the tab showing on exit loses its markers; the other tab keeps them.
        MarkAllEquipmentAsNotNew(CurrentTab);
        return true;
    }

    /// <summary>
    /// Markers are cleared for CurrentTab before it is reassigned, i.e. the tab being left.
    /// Example: going from WEAPON to ABILITY clears the weapon markers.
    /// </summary>
    public void SwitchTab(PartyTabEnum tab, bool clearNewIcons = true, bool refreshList = true) {
        if (clearNewIcons) {
            MarkAllEquipmentAsNotNew(CurrentTab);
        }

        CurrentTab = tab;
        ShowTab ();

        if (refreshList) {
            ScheduleRefreshList();
        }
    }

    public void ShowTab() {
        // Both buttons are reset to 1 first and the active one is raised to 1.5; any other tab
        // value leaves both at 1.
        UIManager.Instance.SetButtonColorMultiplier ("EquipmentButtons/WeaponsButton", 1f);
        UIManager.Instance.SetButtonColorMultiplier ("EquipmentButtons/AbilitiesButton", 1f);
        switch (CurrentTab) {
        case PartyTabEnum.WEAPON:
            UIManager.Instance.SetButtonColorMultiplier ("EquipmentButtons/WeaponsButton", 1.5f);
            break;
        case PartyTabEnum.ABILITY:
            UIManager.Instance.SetButtonColorMultiplier ("EquipmentButtons/AbilitiesButton", 1.5f);
            break;
        }
    }

    private void MarkAllEquipmentAsNotNew(PartyTabEnum tab) {
        switch (tab) {
        case PartyTabEnum.WEAPON:
            foreach (var item in GameLogic.Instance.Player.GetOwnedWeapons()) {
                item.Value.IsNew = false;
            }
            break;
        case PartyTabEnum.ABILITY:
            foreach (var item in GameLogic.Instance.Player.GetOwnedAbilities()) {
                item.Value.IsNew = false;
            }
            break;
        }

        // The main menu counters and this screen's tab badges are recomputed after the flags
        // change.
        MainMenuLogic.Instance.UpdateDisplayedNewCounts ();
        UpdateDisplayedNewCounts ();
    }

    public void UpdateDisplayedNewCounts() {
        var newWeaponsCount = Player.Instance.CountNewWeapons ();
        var newAbilitiesCount = Player.Instance.CountNewAbilities ();

        // Each badge and its number are shown only for a count above zero, and hidden otherwise.
        if (newWeaponsCount > 0) {
            UIManager.Instance.EnableObject ("EquipmentButtons/WeaponsButton/NewContentIcon", true);
            UIManager.Instance.SetCanvasText ("EquipmentButtons/WeaponsButton/NewContentIcon/NewContentText", newWeaponsCount.ToString ());
        } else {
            UIManager.Instance.EnableObject ("EquipmentButtons/WeaponsButton/NewContentIcon", false);
        }

        if (newAbilitiesCount > 0) {
            UIManager.Instance.EnableObject ("EquipmentButtons/AbilitiesButton/NewContentIcon", true);
            UIManager.Instance.SetCanvasText ("EquipmentButtons/AbilitiesButton/NewContentIcon/NewContentText", newAbilitiesCount.ToString ());
        } else {
            UIManager.Instance.EnableObject ("EquipmentButtons/AbilitiesButton/NewContentIcon", false);
        }
    }

    public void EmptyEquipmentList()
    {
        // Unity's Object.Destroy is deferred until later in the frame, so old rows may still exist
        // while new ones are spawned.
        EquipmentItems.ForEach(go => UnityEngine.Object.Destroy(go));
        EquipmentItems.Clear();
    }

    public void PopulateEquipmentList()
    {
        EmptyEquipmentList();
        switch (CurrentTab) {
            case PartyTabEnum.WEAPON:
                PopulateWeaponsList();
                break;
            case PartyTabEnum.ABILITY:
                PopulateAbilitiesList();
                break;
        }
        // (0,0) is the bottom-left corner in ScrollRect's normalized coordinates.
        EquipmentScrollRect.normalizedPosition = new Vector2(0, 0);
    }


    public void PopulateWeaponsList()
    {
        Dictionary<string, Weapon> playerWeapons = GameLogic.Instance.Player.GetOwnedWeapons();
        List<Weapon> playerWeaponsList = new List<Weapon>();
        foreach (var kvp in playerWeapons)
        {
            playerWeaponsList.Add(kvp.Value);
        }
        // Weapons are grouped by weapon type and sorted by name within each type; the dictionary
        // keys are not used.
        playerWeaponsList = playerWeaponsList.OrderBy(a => a.GetWeaponType()).ThenBy(a => a.GetName()).ToList();

        foreach (var item in playerWeaponsList) {
            GameObject equipmentObject = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/PartyScreen/EquipmentListItem");
            EquipmentObjectScript equipmentObjectScript = equipmentObject.GetComponent<EquipmentObjectScript>();
			equipmentObjectScript.InitEquipmentObject(equipmentObject, item, this);
            // Each row is parented under EquipmentList, given the shared AutoLocalScale and a zero
            // local position, then tracked for later destruction.
            equipmentObject.transform.SetParent(EquipmentList.transform);
            equipmentObject.transform.localScale = GameLogic.AutoLocalScale;
            equipmentObject.transform.localPosition = Vector3.zero;
            EquipmentItems.Add(equipmentObject);
        }
    }

    public void PopulateAbilitiesList()
    {
        Dictionary<int, ActiveAbility> playerAbilities = GameLogic.Instance.Player.GetOwnedAbilities();
        List<ActiveAbility> playerAbilitiesList = new List<ActiveAbility> ();
        foreach (var kvp in playerAbilities)
        {
            playerAbilitiesList.Add(kvp.Value);
        }
        // Abilities are sorted by name only.
        playerAbilitiesList = playerAbilitiesList.OrderBy(a => a.GetName()).ToList();

        foreach (var item in playerAbilitiesList) {
            GameObject equipmentObject = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/PartyScreen/EquipmentAbilityListItem");
            EquipmentObjectScript equipmentObjectScript = equipmentObject.GetComponent<EquipmentObjectScript>();
            equipmentObjectScript.InitAbilityObject(equipmentObject, item, this);
            equipmentObject.transform.SetParent(EquipmentList.transform);
            equipmentObject.transform.localScale = GameLogic.AutoLocalScale;
            equipmentObject.transform.localPosition = Vector3.zero;
            EquipmentItems.Add(equipmentObject);
        }
    }

    public void DeselectAllEquipments()
    {
        foreach (var go in EquipmentItems)
        {
            // Every row goes back to 1; the click handlers then raise the chosen row to 1.5.
            UIManager.Instance.SetButtonColorMultiplier(go, 1f);
        }
    }

    public void ScheduleRefreshList() {
        ShouldRefreshList = true;
    }

    public void RefreshList()
    {
        DeselectAllEquipments();
        // Selection is cleared because the rows it belongs to are about to be destroyed and
        // respawned.
        SelectedEquipment = null;
        SelectedAbility = null;
        SelectedAbilityIndex = -1;
        PopulateEquipmentList();
        ShowResources();
    }
    // Show resources
    public void ShowResources()
    {
		Player player = GameLogic.Instance.Player;
		if(player != null)
		{
			// Nothing is written when there is no player.
			UIManager.Instance.SetCanvasText("OrichalcumHolder/Orichalcum", player.GetResource(ResourceType.ORICHALCUM).ToString());
			UIManager.Instance.SetCanvasText("RedHolder/RedCrystals", player.GetResource(ResourceType.RED).ToString());
			UIManager.Instance.SetCanvasText("YellowHolder/YellowCrystals", player.GetResource(ResourceType.YELLOW).ToString());
			UIManager.Instance.SetCanvasText("GreenHolder/GreenCrystals", player.GetResource(ResourceType.GREEN).ToString());
			UIManager.Instance.SetCanvasText("BlueHolder/BlueCrystals", player.GetResource(ResourceType.BLUE).ToString());
			UIManager.Instance.SetCanvasText("PurpleHolder/PurpleCrystals", player.GetResource(ResourceType.PURPLE).ToString());
		}
    }

    /// <summary>
    /// This only opens a confirmation dialog; the level change itself is done by UpgradeEquipment
    /// or UpgradeAbility. Nothing happens without a selection for the current tab or when it cannot
    /// level up.
    /// </summary>
    public void Upgrade() {
        switch (CurrentTab) {
            case PartyTabEnum.WEAPON:
            if (SelectedEquipment != null) {
                var equipment = SelectedEquipment;
                if (equipment.CanLevelUp()) {
                    EquipmentDialogs.ShowConfirmEquipmentUpgrade(equipment, null);
                }
            }
                break;
            case PartyTabEnum.ABILITY:
            if (SelectedAbility != null) {
                var ability = SelectedAbility;
                if (ability.CanLevelUp()) {
                    AbilityDialogs.ShowConfirmAbilityUpgrade(ability, null, 0);
                }
            }
                break;
        }
    }

    public void Destroy() {
        if (SelectedEquipment != null) {
            EquipmentDialogs.ShowConfirmEquipmentDestroy(SelectedEquipment);
        }
    }

    public void UpgradeEquipment() {
        if (SelectedEquipment != null) {
            var equipment = SelectedEquipment;
            // A save is scheduled only when LevelUp reports success, but the dialog is shown again
            // for the same equipment either way.
            if (equipment.LevelUp()) {
                GameLogic.Instance.ScheduleSaveGame();
            }
            EquipmentDialogs.ShowConfirmEquipmentUpgrade(equipment, null);
        }
    }

    public void UpgradeAbility() {
        if (SelectedAbility != null) {
            var ability = SelectedAbility;
            if (ability.LevelUp()) {
                GameLogic.Instance.ScheduleSaveGame();
            }
            AbilityDialogs.ShowConfirmAbilityUpgrade(ability, null, 0);
        }
    }

    public void DestroyEquipment()
    {
        if (SelectedEquipment != null) {
			// After the player's DestroyEquipment call, the entry is also removed from the owned
			// weapons dictionary by its name key, and a rebuild is scheduled.
			GameLogic.Instance.Player.DestroyEquipment(SelectedEquipment);
			GameLogic.Instance.Player.GetOwnedWeapons().Remove(SelectedEquipment.GetNameKey());
            ScheduleRefreshList();
        }
    }


    public override void EquipmentClick(Equipment equipment, GameObject gameObject)
    {
        // The switch has only a default branch, so every row name takes the same path.
        switch (gameObject.name) {
            default:
                // The marker is cleared only when the row has a NewIcon child; without one, IsNew
                // stays true.
                if (equipment.IsNew) {
                    var iconTransform = gameObject.transform.Find("NewIcon");
                    if (iconTransform) {
                        UIManager.Instance.EnableObject(iconTransform.gameObject, false);
                        equipment.IsNew = false;
                        UpdateDisplayedNewCounts();
                        MainMenuLogic.Instance.UpdateDisplayedNewCounts();
                    }
                }

                DeselectAllEquipments();
                // Clicking the item already selected (same ID) deselects it and leaves
                // UpgradeButton as it was; any other click selects it, highlights its row at 1.5
                // and enables UpgradeButton only if it can level up.
                if (SelectedEquipment != null && SelectedEquipment.GetID() == equipment.GetID()) {
                    SelectedEquipment = null;
                }
                else {
                    SelectedEquipment = equipment;
                    UIManager.Instance.SetButtonColorMultiplier(gameObject, 1.5f);
                    if (equipment.CanLevelUp()) {
                        UIManager.Instance.EnableButton(UIManager.Instance.Find("UpgradeButton"), true);
                    }
                    else {
                        UIManager.Instance.EnableButton(UIManager.Instance.Find("UpgradeButton"), false);
                    }
                }
                break;
        }

        // An analytics event is sent for every click, whether it selects or deselects.
        Analytics.Instance.GenericSendEvent("ButtonClick", "PartyScreen", string.Format("EquipmentClick {0}", equipment.GetNameKey()), equipment.GetID(), false);
    }

    public override void EquipmentLongPressed(Equipment equipment, GameObject gameObject)
    {
        if (equipment != null)
        {
            // A long press opens the info dialog without changing the selection.
            EquipmentDialogs.ShowEquipmentInfo(equipment);
            Analytics.Instance.GenericSendEvent("ButtonLongPress", "PartyScreen", string.Format("EquipmentLongPress {0}", equipment.GetNameKey()), equipment.GetID(), false);
        }
	}

    public override void AbilityClick(ActiveAbility ability, GameObject gameObject)
    {
        switch (gameObject.name)
        {
            default:
                // Same flow as EquipmentClick for abilities; deselecting also resets
                // SelectedAbilityIndex to -1.
                if (ability.IsNew) {
                    var iconTransform = gameObject.transform.Find("NewIcon");
                    if (iconTransform) {
                        UIManager.Instance.EnableObject (iconTransform.gameObject, false);
                        ability.IsNew = false;
                        UpdateDisplayedNewCounts ();
                        MainMenuLogic.Instance.UpdateDisplayedNewCounts ();
                    }
                }

                DeselectAllEquipments ();
                if (SelectedAbility != null && SelectedAbility.GetID () == ability.GetID ()) {
                    SelectedAbility = null;
                    SelectedAbilityIndex = -1;
                } else {
                    SelectedAbility = ability;
                    UIManager.Instance.SetButtonColorMultiplier (gameObject, 1.5f);
                    if (ability.CanLevelUp ()) {
                        UIManager.Instance.EnableButton (UIManager.Instance.Find ("UpgradeButton"), true);
                    } else {
                        UIManager.Instance.EnableButton (UIManager.Instance.Find ("UpgradeButton"), false);
                    }
                }
                break;
        }

        Analytics.Instance.GenericSendEvent("ButtonClick", "PartyScreen", string.Format("AbilityClick {0}", ability.GetNameKey()), ability.GetID(), false);
    }

    public override void AbilityLongPressed(ActiveAbility ability, GameObject gameObject)
    {
        if (ability != null)
        {
            // A long press opens the same upgrade confirmation that Upgrade uses, but without the
            // CanLevelUp check and without selecting the ability.
            AbilityDialogs.ShowConfirmAbilityUpgrade(ability, null, 0);
            Analytics.Instance.GenericSendEvent("ButtonLongPress", "PartyScreen", string.Format("AbilityLongPress {0}", ability.GetNameKey()), ability.GetID(), false);
        }
    }

	public override void GetRequiredAssetBundles(RequiredAssetBundles result)
	{
		var playerWeapons = Player.Instance.GetOwnedWeapons();
		var playerAbilities = Player.Instance.GetOwnedAbilities();

		// Every owned weapon and ability is added, not only those of the current tab, plus the
		// sound bundles.
		foreach (var kvp in playerWeapons) {
            result.AddRequiredAssetBundles (kvp.Value);
		}

		foreach (var kvp in playerAbilities) {
            result.AddRequiredAssetBundles (kvp.Value);
		}

        GameLogic.Instance.LoadSoundAssetBundles(result);
	}
}
