/*
 * Shows one hero choice in a party selection list and applies that choice when tapped. InitObject
 * stores the hero and the party slot index, then fills the serialized name, icon and level
 * references. A null hero stands for the entry that empties the slot, so nothing is drawn for it.
 * OnPointerClick takes the hero currently in that slot and swaps it, replaces it or removes it,
 * then reloads hero info and closes the selection dialog. Update times pointer holds and reports a
 * hold past the threshold once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeroLoadoutObjectScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
	/// <summary>
	/// Null means this entry removes the hero in the slot at Position instead of placing a hero
	/// there.
	/// </summary>
	private Hero Hero;
	private bool Pressed;
	private float TimePressStarted;
	private int Position;
	/// <summary>
	/// These serialized references are assigned on the prefab, and InitObject checks each one
	/// before using it.
	/// </summary>
	[SerializeField]
	private GameObject HeroImage;
    [SerializeField]
    private GameObject HeroName;
    [SerializeField]
    private GameObject HeroLevel;
	public static float PRESS_DURATION_THRESHOLD = 0.5f;

	public HeroLoadoutObjectScript(Hero hero) {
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
	/// <param name="position">Position in the party.</param>
	public void InitObject(GameObject gameObject, Hero hero, int position) {
		Hero = hero;
        Position = position;

        // Position is stored before this return, so even the empty entry knows which slot to clear
        // when tapped.
        if (hero == null) { return; }

		string heroName = string.Empty;
		// Heroes with EMPTY status show a blank name.
		if (hero.GetUnlockStatus() != UnlockStatus.EMPTY) {
			heroName = hero.GetName();
		}
		
		if (HeroName) {
			UIManager.Instance.SetCanvasText(HeroName, heroName);
		}

		if (HeroImage) {
			if (hero.GetIconName() != null) {
				Sprite icon = ResourceManager.Instance.LoadResource<Sprite>(hero.GetIconName());
				UIManager.Instance.EnableObject(HeroImage, true);
				UIManager.Instance.SetSprite(HeroImage, icon);
			}
			else {
				UIManager.Instance.EnableObject(HeroImage, false);
			}
		}
		
		if (HeroLevel) {
			UIManager.Instance.SetCanvasText(HeroLevel, string.Format(TextManager.GetText(@"DisplayStatLVLLong"), hero.GetLevel()));
		}

		UIManager.Instance.SetButtonFadeDuration(gameObject, 0.1f);
	}

	/// <summary>
	/// Maps a resource colour to a cost icon prefab. NONE shares the colourless prefab, and values
	/// with no case add nothing.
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
				// SetParent keeps the world transform, so local scale and position are reset
				// afterwards to place the icon at the holder's origin.
				costObject.transform.localScale = GameLogic.AutoLocalScale;
				costObject.transform.localPosition = Vector3.zero;
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData) {
		SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");

		// This is the hero currently in the slot, not the one picked; it is the hero being
		// replaced or removed.
		Hero heroToBeEquipped = Player.Instance.GetCurrentParty()[Position];
        if (Hero != null) {
			// A picked hero who is already in the party trades places with the slot's hero, so it
			// is not listed twice.
			if (Hero.GetUnlockStatus() == UnlockStatus.PARTY) {
                Player.Instance.SwitchHeroPlacesInParty(heroToBeEquipped, Hero);
			}
			else {
				Analytics.Instance.GenericSendEvent("Preparation", "EquipHero", Hero.GetNameKey(), Position, true);
                Player.Instance.AddHeroToParty(heroToBeEquipped, Hero);
			}
        }
        else {
            Player.Instance.RemoveHeroFromParty(heroToBeEquipped);
            Analytics.Instance.GenericSendEvent("Preparation", "RemoveHero", heroToBeEquipped.GetNameKey(), Position, true);
        }

        // The hero info is reloaded after every branch so the screen reflects the changed party.
        PreparationDialogs.LoadHeroInfo();
		MainMenuLogic.Instance.CloseSelectItemDialog(UIManager.Instance.Find(@"SelectItemDialog"));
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
