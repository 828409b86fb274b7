/*
 * Fills one ability slot row in a loadout list and responds to taps on it. InitAbilityObject
 * stores the ability, the hero's party index and the slot index, then writes the name, upgrade
 * pips, upgrade badge, description, icon, activation cost, rarity and new marker into child
 * objects found by fixed paths under Frame. A null ability gets only the localized "AbilityNone"
 * name, and a tap on it clears that hero's slot instead of opening the upgrade confirmation.
 * Pointer down starts a press timer that Update checks every frame, and pointer up or exit cancels
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AbilityLoadoutObjectScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
	public ActiveAbility Ability;
	public GameObject GO;
	public int Position;
	public int AbilityPosition;
	public bool Pressed;
	public float TimePressStarted;
	/// <summary>
	/// Seconds a pointer must stay down before Update treats it as a long press. It is measured
	/// with realtimeSinceStartup, which ignores Time.timeScale, so holds are timed even while the
	/// game is paused.
	/// </summary>
	public static float PRESS_DURATION_THRESHOLD = 0.5f;
    private static AbilityResource[] types = new[] {AbilityResource.RED, AbilityResource.YELLOW, AbilityResource.GREEN, AbilityResource.BLUE, AbilityResource.PURPLE, AbilityResource.COLOURLESS};
	
	// Update is called once per frame
	void Update () {
		// Pressed is cleared before OnLongPress runs, so a hold fires only once. For example, a
		// press that starts at 10.0 s fires on the first frame after 10.5 s.
		if (Pressed && Time.realtimeSinceStartup - TimePressStarted > PRESS_DURATION_THRESHOLD) {
			Pressed = false;
			OnLongPress();
		}
	}

	/// <summary>
	/// Init the ability object with an object UI and an ability.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="ability">Ability.</param>
	/// <param name="position">Hero position in the party.</param>
	/// <param name="abilityPos">Ability slot.</param>
	public void InitAbilityObject(GameObject gameObject, ActiveAbility ability, int position, int abilityPos) {
		Ability = ability;
		GO = gameObject;

		// The same name rule is used again in SetSelected, so an empty slot shows the localized
		// "AbilityNone" text in both places.
		string name = ability != null ? ability.GetName() : TextManager.GetText("AbilityNone");
		Position = position;
        AbilityPosition = abilityPos;
		UIManager.Instance.SetButtonFadeDuration(gameObject, 0.1f);

		// The optional parts are looked up and guarded so a prefab without them still initialises.
		// The icon, cost and NewIcon paths further down are not guarded and must exist.
		Transform nameTransform = gameObject.transform.Find(@"Frame/AbilityName");
		if (nameTransform) {
			UIManager.Instance.SetCanvasText(nameTransform.gameObject, name);
		}

        // An empty slot stops here, after its name and fade duration are set, because every step
        // below reads from the ability.
        if (ability == null) {
            return;
        }

		Transform upgradeHolderTransform = gameObject.transform.Find(@"Frame/UpgradeBackground/UpgradeHolder");
		if (upgradeHolderTransform) {
			PreparationDialogs.SetAbilityUpgradeUI(upgradeHolderTransform.gameObject, ability.GetLevel(), ability.GetRank());
		}

        Transform upgradeAvailable = gameObject.transform.Find(@"Frame/UpgradeAvailable");
        if (upgradeAvailable) {
            // The upgrade badge shows only when the ability can level up and the player can also
            // afford the upgrade.
            UIManager.Instance.EnableObject(upgradeAvailable.gameObject, ability.CanLevelUp() && ability.CanAffordUpgrade());
        }

        Transform upgradeText = gameObject.transform.Find(@"Frame/UpgradeBackground/Text");
        if (upgradeText) {
            // The upgrade label stays visible while level is below rank, e.g. level 2 of rank 3
            // shows it and level 3 of rank 3 hides it.
            UIManager.Instance.EnableObject(upgradeText.gameObject, ability.GetLevel() < ability.GetRank());
        }

        Transform descTransform = gameObject.transform.Find(@"Frame/AbilityDescription");
        if (descTransform) {
            UIManager.Instance.SetCanvasText(descTransform.gameObject, ability.GetLongDescription());
        }

		Sprite sprite = null;
        if (ability != null && ability.GetIconName() != null) {
            sprite = ResourceManager.Instance.LoadResource<Sprite>(ability.GetIconName());
        }
		// Falls back to the generic "none" icon when the ability has no icon name or its sprite
		// does not load.
		if (sprite == null) {
			sprite = ResourceManager.Instance.LoadResource<Sprite>(@"assets://abilities-icons/none");
		}
		UIManager.Instance.SetSprite(gameObject.transform.Find(@"Frame/Ability/AbilityBackground/Image").gameObject, sprite);
        
        Battle.SetAbilityCosts(gameObject.transform.Find(@"Frame/Ability/AbilityCost").gameObject, ability.GetActivationCost(), AbilityResources.EMPTY);

        Transform rarityIconTransform = gameObject.transform.Find(@"Frame/Rarity");
        if (rarityIconTransform) {
            // Rarity comes from the database template found by the ability's name key. With no
            // template, the prefab's rarity sprite is left as it is.
            ActiveAbilityTemplate template = AbilityDatabase.Instance.Get(ability.GetNameKey());
            if (template != null) {
                Sprite rarityIcon = PreparationDialogs.GetRarityIcon(template.Rarity);
                UIManager.Instance.SetSprite(rarityIconTransform.gameObject, rarityIcon);
            }
        }
        UIManager.Instance.EnableObject(gameObject.transform.Find(@"Frame/NewIcon").gameObject, ability.IsNew);
	}

    public void SetSelected(bool isSelected) {
        // The label is rebuilt from Ability each time instead of editing the current text, so
        // repeated calls never nest colour tags.
        string name = Ability != null ? Ability.GetName() : TextManager.GetText("AbilityNone");
        if (isSelected) {
            name = "<color=yellow>" + name + "</color>";
        }
        Transform nameTransform = gameObject.transform.Find(@"Frame/AbilityName");
        if (nameTransform) {
            UIManager.Instance.SetCanvasText(nameTransform.gameObject, name);
        }
    }

	public void OnPointerClick(PointerEventData eventData) {
		SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
		// Position must be a valid index into the current party, because the hero is read from
		// that slot.
		Hero hero = Player.Instance.GetCurrentParty()[Position];

		if (Ability != null) {
            // The new flag is cleared and its marker hidden right away, before the confirmation
            // dialog opens.
            Ability.IsNew = false;
            UIManager.Instance.EnableObject(gameObject.transform.Find(@"Frame/NewIcon").gameObject, Ability.IsNew);
			AbilityDialogs.ShowConfirmAbilityUpgrade(Ability, hero, AbilityPosition);
		}
		else {
			// A tap on the empty entry unequips that slot, sends an analytics event, reloads the
			// hero info and then closes the selection dialog.
			hero.SetAbility(null, AbilityPosition);
			Analytics.Instance.GenericSendEvent("Preparation", "RemoveAbility", hero.GetNameKey(), Position, true);
			PreparationDialogs.LoadHeroInfo();
			MainMenuLogic.Instance.CloseSelectItemDialog(UIManager.Instance.Find(@"SelectItemDialog"));
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		TimePressStarted = Time.realtimeSinceStartup;
		Pressed = true;
	}

	public void OnPointerUp(PointerEventData eventData) {
		Pressed = false;
	}
	public void OnPointerExit(PointerEventData eventData) {
		Pressed = false;
	}

	private void OnLongPress() {
	}
}
