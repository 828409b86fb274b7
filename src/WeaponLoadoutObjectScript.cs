/*
 * Shows one weapon choice for a party member and compares the hero's current stats with the stats
 * they would have with this weapon. InitWeaponObject looks up the hero at the given party index,
 * then fills the serialized name, generated-resource circle, five stat lines, passive ability
 * name, upgrade pips and badge, icon, rarity and new marker. A tap clears the weapon's new flag
 * and opens the equipment upgrade confirmation for that weapon and hero. Update times holds and
 * fires OnLongPress once after the threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponLoadoutObjectScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
	private Weapon Weapon;
    [SerializeField]
    private GameObject NameText;
    [SerializeField]
    private GameObject GeneratesHolder;
    [SerializeField]
    private GameObject GeneratesImage; 
    [SerializeField]
    private GameObject HPText;
    [SerializeField]
    private GameObject AtkText;
    [SerializeField]
    private GameObject SciText;
    [SerializeField]
    private GameObject DefText;
    [SerializeField]
    private GameObject ResText;
    [SerializeField]
    private GameObject UpgradeText;
    [SerializeField]
    private GameObject UpgradeHolder;
    [SerializeField]
    private GameObject EquipmentImage;
	[SerializeField]
    private GameObject RarityIcon;
	[SerializeField]
	private GameObject NewIcon;

	/// <summary>
	/// Index into the current party, saved so the click handler can find the same hero again.
	/// </summary>
	private int Position;
	public bool Pressed;
	public float TimePressStarted;
	public static float PRESS_DURATION_THRESHOLD = 0.5f;
    private static AbilityResource[] types = new[] {AbilityResource.RED, AbilityResource.YELLOW, AbilityResource.GREEN, AbilityResource.BLUE, AbilityResource.PURPLE, AbilityResource.COLOURLESS};
	
	// Update is called once per frame
	void Update () {
		if (Pressed && Time.realtimeSinceStartup - TimePressStarted > PRESS_DURATION_THRESHOLD) {
			Pressed = false;
			OnLongPress();
		}
	}

	/// <summary>
	/// Init the weapon object with an object UI and a weapon.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="weapon">Weapon.</param>
	/// <param name="position">Hero position in the party.</param>
	public void InitWeaponObject(GameObject gameObject, Weapon weapon, int position) {
		Weapon = weapon;

		string name = weapon != null ? weapon.GetName() : string.Empty;
		Position = position;

        // position must index the current party; the hero is needed to compute both current and
        // potential stats.
        Hero hero = Player.Instance.GetCurrentParty()[position];

		if (NameText) {
			UIManager.Instance.SetCanvasText(NameText, name);
		}

        // A null circle hides the whole generates holder rather than showing an empty image.
        Sprite resourceCircle = PreparationDialogs.GetResourceCircle(weapon.GetGeneratedResource());
        if (resourceCircle != null) {
        	UIManager.Instance.SetSprite(GeneratesImage, resourceCircle);
        }
        else {
        	UIManager.Instance.EnableObject(GeneratesHolder, false);
        }

        // stats and statObjs are parallel arrays matched by index, so adding a stat means adding
        // an entry to both in the same place.
        Stat[] stats = new Stat[]{Stat.HITPOINTS, Stat.ATTACK, Stat.SCIENCE, Stat.DEFENSE, Stat.RESISTANCE};
        GameObject[] statObjs = new GameObject[]{HPText, AtkText, SciText, DefText, ResText};

        for (int i = 0; i < stats.Length; i++) {
            Stat stat = stats[i];
            // Both values are rounded before they are compared, so small gaps can count as equal.
            // For example, 10.2 and 10.4 both become 10 and read as equal, while 10.4 and 10.6
            // become 10 and 11 and read as higher.
            float currStat = Mathf.RoundToInt(hero.GetStat(stat));
            float potStat = Mathf.RoundToInt(hero.GetPotentialStat(stat, weapon));
            // Each line starts with a label keyed by the enum name, e.g. ATTACK uses
            // "ATTACKEquipmentStatChange", followed by the formatted current and potential values.
            string text = TextManager.GetText(string.Format("{0}EquipmentStatChange", stats[i].ToString()));

            if (currStat == potStat) { // gray
                text += string.Format(TextManager.GetText("EquipmentStatChangeEqual"), currStat, potStat);
            }
            else if (currStat > potStat) { // red
                text += string.Format(TextManager.GetText("EquipmentStatChangeLower"), currStat, potStat);
            }
            else { // green
                text += string.Format(TextManager.GetText("EquipmentStatChangeHigher"), currStat, potStat);
            }

            UIManager.Instance.SetCanvasText(statObjs[i], text);
        }

        Transform equipmentPassiveTransform = gameObject.transform.Find(@"Image/EquipmentPassive");

        if (equipmentPassiveTransform) {
            // If the weapon has no passive ability, the localized empty-passive name is shown.
            string equipmentPassive = TextManager.GetText("EmptyPassiveAbilityName");
            if (weapon.GetPassiveAbility() != null) {
                equipmentPassive = weapon.GetPassiveAbility().GetName();
            }
            UIManager.Instance.SetCanvasText(equipmentPassiveTransform.gameObject, string.Format(TextManager.GetText("PassiveAbilityName"), equipmentPassive));
        }

        // Here the upgrade label is only ever hidden, once level has reached rank; otherwise it
        // keeps the prefab's state.
        if (weapon.GetLevel() >= weapon.GetRank()) {
            UIManager.Instance.EnableObject(UpgradeText, false);
        }
        PreparationDialogs.SetWeaponUpgradeUI(UpgradeHolder, weapon.GetLevel(), weapon.GetRank());

        Transform upgradeAvailable = gameObject.transform.Find(@"Image/UpgradeAvailable");
        if (upgradeAvailable) {
            UIManager.Instance.EnableObject(upgradeAvailable.gameObject, weapon.CanLevelUp() && weapon.CanAffordUpgrade());
        }

		Sprite sprite = null;
        if (weapon != null && weapon.GetIconName() != null) {
            sprite = ResourceManager.Instance.LoadResource<Sprite>(weapon.GetIconName());
        }
		// Falls back to the generic "none" icon when the weapon has no icon name or its sprite
		// does not load.
		if (sprite == null) {
			sprite = ResourceManager.Instance.LoadResource<Sprite>(@"assets://abilities-icons/none");
		}

		UIManager.Instance.SetSprite(EquipmentImage, sprite);

        // If no rarity sprite is returned, the prefab's icon is left as it is.
        sprite = PreparationDialogs.GetRarityIcon(weapon.GetRarity());
        if (sprite != null) {
            UIManager.Instance.SetSprite(RarityIcon, sprite);
        }
        
		UIManager.Instance.EnableObject(NewIcon, weapon.IsNew);
		UIManager.Instance.SetButtonFadeDuration(gameObject, 0.1f);
	}

	public void OnPointerClick(PointerEventData eventData) {
		SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
		Hero hero = Player.Instance.GetCurrentParty()[Position];

        // Weapon is set only by InitWeaponObject, so that method must run before any click.
        Weapon.IsNew = false;
        UIManager.Instance.EnableObject(NewIcon, false);
        EquipmentDialogs.ShowConfirmEquipmentUpgrade(Weapon, hero);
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
