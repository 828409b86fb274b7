/*
 * Draws one hero card on a hero roster and passes taps to the owning GameState. InitObject copies
 * the hero's name, icon, button colours based on unlock status, new marker, level, localized
 * description and primary and secondary resource icons into child objects found by name. A click
 * calls GameState.HeroClick with the hero and this card's object, so InitObject must run before
 * any click. Update times holds and fires OnLongPress once after the threshold, unless pointer up
 * or exit clears Pressed first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeroObjectScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
	public Hero Hero;
	public GameObject GO;
	public GameState GameState;
	public bool Pressed;
	public float TimePressStarted;
	public static float PRESS_DURATION_THRESHOLD = 0.5f;

	public HeroObjectScript(Hero hero) {
		Hero = hero;
	}
	
	// Update is called once per frame
	void Update () {
		if (Pressed && Time.realtimeSinceStartup - TimePressStarted > PRESS_DURATION_THRESHOLD) {
			Pressed = false;
			OnLongPress();
		}
	}

	/// <summary>
	/// Init the hero object with an object UI and a hero.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="hero">Hero.</param>
	/// <param name="gameState">Game state.</param>
	public void InitObject(GameObject gameObject, Hero hero, GameState gameState) {
		// Unlike the loadout entries, null is not handled here: every step below reads from hero.
		Hero = hero;
		string heroName = string.Empty;
		if (hero.GetUnlockStatus() != UnlockStatus.EMPTY) {
			heroName = hero.GetName();
		}
		GO = gameObject;
		GameState = gameState;

		Transform nameTransform = gameObject.transform.Find(@"HeroName");
		if (nameTransform) {
			// Each Text lookup assumes the child has a Text component once the child itself is
			// found.
			Text text = nameTransform.gameObject.GetComponent<Text>();
			text.text = heroName;
		}

		Transform imageTransform = gameObject.transform.Find(@"HeroImage");
		if (imageTransform) {
			if (hero.GetIconName() != null) {
				Sprite icon = ResourceManager.Instance.LoadResource<Sprite>(hero.GetIconName());
				UIManager.Instance.EnableObject(imageTransform.gameObject, true);
				UIManager.Instance.SetSprite(imageTransform.gameObject, icon);
			}
			else {
				UIManager.Instance.EnableObject(imageTransform.gameObject, false);
			}
		}
		// Unlocked heroes and heroes in the party get green colours, with a darker green as the
		// third colour.
		if (hero.GetUnlockStatus() == UnlockStatus.UNLOCKED || hero.GetUnlockStatus() == UnlockStatus.PARTY) {
			Color c = new Color(0.0f, 0.5f, 0.0f, 1.0f);
			UIManager.Instance.SetButtonColors(GO, c,c, new Color(0.0f, 0.25f, 0.0f, 1.0f), c);
		}
		else if (hero.GetUnlockStatus() == UnlockStatus.LOCKED) {
			Color c = new Color(0.75f, 0.0f, 0.0f, 1.0f);
			UIManager.Instance.SetButtonColors(GO, c,c, c, c);
		}
		Transform newIconTransform = gameObject.transform.Find(@"NewIcon");
		if (newIconTransform) {
			if (hero.IsNew) {
				UIManager.Instance.EnableObject(newIconTransform.gameObject, true);
			}
			else {
				UIManager.Instance.EnableObject(newIconTransform.gameObject, false);
			}
		}
		Transform levelTransform = gameObject.transform.Find(@"Level");
		if (levelTransform) {
			Text text = levelTransform.gameObject.GetComponent<Text>();
			text.text = string.Format(TextManager.GetText(@"DisplayStatLVLLong"), hero.GetLevel());
		}
		Transform descriptionTransform = gameObject.transform.Find(@"HeroDescription");
		if (descriptionTransform) {
			Text text = descriptionTransform.gameObject.GetComponent<Text>();
			// The description key is the hero's name key followed by "Description", e.g. key "X"
			// reads the text "XDescription".
			text.text = TextManager.GetText(string.Format("{0}Description", hero.GetNameKey()));
		}
		// Each call spawns a new icon under its holder, so running InitObject twice on one card
		// adds a second set of icons.
		AddResourceUI(hero.GetPrimaryResource(), gameObject.transform.Find(@"PrimaryCost"));
		AddResourceUI(hero.GetSecondaryResource(), gameObject.transform.Find(@"SecondaryCost"));

		UIManager.Instance.SetButtonFadeDuration(gameObject, 0.1f);
	}

	/// <summary>
	/// NONE and COLOURLESS both use the colourless prefab, and values without a case spawn nothing.
	/// </summary>
	private void AddResourceUI(AbilityResource resource, Transform costHolder) {
		switch (resource) {
		case AbilityResource.NONE:
		case AbilityResource.COLOURLESS:
			AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/ColorlessCost", costHolder);
			break;
		case AbilityResource.RED:
			AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/RedCost", costHolder);
			break;
		case AbilityResource.YELLOW:
			AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", costHolder);
			break;
		case AbilityResource.GREEN:
			AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/GreenCost", costHolder);
			break;
		case AbilityResource.BLUE:
			AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/BlueCost", costHolder);
			break;
		case AbilityResource.PURPLE:
			AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", costHolder);
			break;
		}
	}

	private void AddResourceUI(string prefabName, Transform costHolder) {
		// create a resource and attach it to the cost holder, set origin point to zero
		if (costHolder) {
			GameObject costObject = ResourceManager.Instance.SpawnResource(prefabName);
			if (costObject) {
				costObject.transform.SetParent(costHolder);
				// SetParent keeps the world transform, so scale and position are reset to sit at
				// the holder's origin.
				costObject.transform.localScale = GameLogic.AutoLocalScale;
				costObject.transform.localPosition = Vector3.zero;
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData) { 
		// No sound or state change happens here. All handling is left to GameState.
		GameState.HeroClick(Hero, GO);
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
