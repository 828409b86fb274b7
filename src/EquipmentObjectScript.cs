/*
 * Drives one party-screen card that shows either a piece of equipment or an active ability. One of
 * the two Init methods runs once after the card is spawned. It stores the card root and game
 * state, sets the flag for which kind of card this is, and fills fixed child paths with name,
 * stats, level, icon, new badge and resource icons. It also shows the icon of the hero using the
 * item. Pointer events then go back to the game state: a click calls the matching click handler,
 * and a hold longer than the threshold, checked each frame in Update, calls the long-press
 * handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EquipmentObjectScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
    public Equipment Equipment;
    public ActiveAbility Ability;
    /// <summary>
    /// Root of the card; both Init methods set it before calling DisplayCurrentEquipped, because
    /// that method and AddResourceUI find their children under it.
    /// </summary>
    public GameObject GO;

    public GameState GameState;

    /// <summary>
    /// Seconds the pointer must stay down before a long press fires. It is static, so changing it
    /// affects every card, and it is compared against real time, so it keeps counting when
    /// Time.timeScale is zero.
    /// </summary>
    public static float PRESS_DURATION_THRESHOLD = (0.5f);
    /// <summary>
    /// Set on pointer down; cleared on pointer up, on exit, or when the long press fires.
    /// </summary>
    public bool Pressed;
    public float TimePressStarted;

    public bool IsEquipmentScript;
    public bool IsAbilityScript;

    /// <summary>
    /// Order in which activation costs become icons, so coloured icons always come before the
    /// colourless one in the cost row.
    /// </summary>
    private static AbilityResource[] types = new AbilityResource[] {AbilityResource.RED,
                                                                    AbilityResource.YELLOW,
                                                                    AbilityResource.GREEN,
                                                                    AbilityResource.BLUE,
                                                                    AbilityResource.PURPLE,
                                                                    AbilityResource.COLOURLESS
    };

    void Update() {
        if (Pressed) {
            if (Time.realtimeSinceStartup-TimePressStarted > PRESS_DURATION_THRESHOLD) {
                // Clearing the flag first makes one hold fire only once; the next long press needs
                // a new pointer down. Example: down at 10.0s, a frame at 10.6s gives 0.6 > 0.5 and
                // fires.
                Pressed = false;
                OnLongPress();
            }
        }
    }

    /// <summary>
    /// Sets the flag, equipment, root and state first so the lookups and pointer handlers below
    /// work, then fills each child that exists under the card.
    /// </summary>
    public void InitEquipmentObject(GameObject gameObject, Equipment equipment, GameState gameState) {
        IsEquipmentScript = true;
        this.Equipment = equipment;
        // A null equipment gives an empty name.
        string name = (equipment != null) ? equipment.GetName() : string.Empty;

        this.GO = gameObject;
        this.GameState = gameState;

        // The hero returned here decides the equipped marker; null hides it.
        Hero hero = GameLogic.Instance.Player.GetHeroUsingEquipment(equipment);
        DisplayCurrentEquipped(hero);

        Transform equipmentNameTransform = gameObject.transform.Find("EquipmentInfo/EquipmentName");
        if (equipmentNameTransform) {
            UIManager.Instance.SetCanvasText(equipmentNameTransform.gameObject, name);
        }

        Transform defTransform = gameObject.transform.Find("EquipmentInfo/EquipmentStats/EquipmentStatsDEF");
        if (defTransform) {
            // Stats are rounded with Mathf.RoundToInt, which rounds halves to the even integer:
            // 12.5 shows as 12 and 13.5 as 14.
            string text = string.Format(TextManager.GetText("DisplayStatDEF"), Mathf.RoundToInt(equipment.GetStat(Stat.DEFENSE)));
            UIManager.Instance.SetCanvasText(defTransform.gameObject, text);
        }

        Transform resTransform = gameObject.transform.Find("EquipmentInfo/EquipmentStats/EquipmentStatsRES");
        if (resTransform) {
            string text = string.Format(TextManager.GetText("DisplayStatRES"), Mathf.RoundToInt(equipment.GetStat(Stat.RESISTANCE)));
            UIManager.Instance.SetCanvasText(resTransform.gameObject, text);
        }

        Transform hpTransform = gameObject.transform.Find("EquipmentInfo/EquipmentStatsHPHolder/EquipmentStatsHP");
        if (hpTransform) {
            string text = string.Format(TextManager.GetText("DisplayStatHP"), Mathf.RoundToInt(equipment.GetStat(Stat.HITPOINTS)));
            UIManager.Instance.SetCanvasText(hpTransform.gameObject, text);
        }

        Transform atkTransform = gameObject.transform.Find("EquipmentInfo/EquipmentStats/EquipmentStatsATK");
        if (atkTransform) {
            string text = string.Format(TextManager.GetText("DisplayStatATK"), Mathf.RoundToInt(equipment.GetStat(Stat.ATTACK)));
            UIManager.Instance.SetCanvasText(atkTransform.gameObject, text);
        }

        Transform sciTransform = gameObject.transform.Find("EquipmentInfo/EquipmentStats/EquipmentStatsSCI");
        if (sciTransform) {
            string text = string.Format(TextManager.GetText("DisplayStatSCI"), Mathf.RoundToInt(equipment.GetStat(Stat.SCIENCE)));
            UIManager.Instance.SetCanvasText(sciTransform.gameObject, text);
        }

        Transform passiveAbilityTransform = gameObject.transform.Find("EquipmentInfo/EquipmentPassive");
        if (passiveAbilityTransform) {
            // Placeholder text, replaced below when the equipment has a passive ability.
            string passiveName = TextManager.GetText("EmptyPassiveAbilityName");
            if (equipment.GetPassiveAbility()!=null) {
                passiveName = equipment.GetPassiveAbility().GetName();
            }

            UIManager.Instance.SetCanvasText(passiveAbilityTransform.gameObject, string.Format(TextManager.GetText("PassiveAbilityName"), passiveName));
        }

        Transform levelTransform = gameObject.transform.Find("EquipmentItem/EquipmentLevel");
        if (levelTransform) {
            // Level and rank fill the two slots of the localized format string.
            UIManager.Instance.SetCanvasText(levelTransform.gameObject, string.Format(TextManager.GetText("DisplayStatLVLLongItem"), equipment.GetLevel(), equipment.GetRank()));
        }

        if (equipment != null) {
            // The enhance marker is hidden when either the upgrade cannot be afforded or the level
            // cannot rise; when both pass, it keeps its state from the prefab.
            if (!equipment.CanAffordUpgrade() || !equipment.CanLevelUp()) {
                Transform upgradeTransform = gameObject.transform.Find("EquipmentItem/EquipmentEnhance");
                if (upgradeTransform) {
                    UIManager.Instance.EnableObject(upgradeTransform.gameObject, false);
                }
            }
        }

        // The image is shown only when an icon name exists, and is hidden otherwise so an empty
        // image does not show.
        if (equipment != null && equipment.GetIconName() != null) {
            Sprite iconSprite = ResourceManager.Instance.LoadResource<Sprite>(equipment.GetIconName());
            UIManager.Instance.EnableObject(gameObject.transform.Find("EquipmentItem/EquipmentImage").gameObject, true);
            UIManager.Instance.SetSprite(gameObject.transform.Find("EquipmentItem/EquipmentImage").gameObject, iconSprite);
        } else {
            UIManager.Instance.EnableObject(gameObject.transform.Find("EquipmentItem/EquipmentImage").gameObject, false);
        }

        Transform newIconTransform = gameObject.transform.Find("NewIcon");
        if (newIconTransform) {
            // Shows the new badge only for items flagged IsNew.
            if (equipment.IsNew) {
                UIManager.Instance.EnableObject(newIconTransform.gameObject, true);
            } else {
                UIManager.Instance.EnableObject(newIconTransform.gameObject, false);
            }
        }

        // Adds one icon for the resource this item generates; only a Weapon generates one.
        Weapon weapon = equipment as Weapon;
        if (weapon != null) {
            AddWeaponResourceUI(weapon.GetGeneratedResource(), gameObject.transform.Find("EquipmentInfo/EquipmentResourceGenerated/EquipmentResourceHolder"));
        }

        // Sets a 0.1 second button fade on the card.
        UIManager.Instance.SetButtonFadeDuration(gameObject, 0.1f);
    }

    /// <summary>
    /// Follows the same order as the equipment path: fields and flag, user icon, texts, enhance
    /// marker, icon and new badge, then one cost icon row under EquipmentInfo/EquipmentCost.
    /// </summary>
    public void InitAbilityObject(GameObject gameObject, ActiveAbility ability, GameState gameState) {
        IsAbilityScript = true;
        this.Ability = ability;

        this.GO = gameObject;
        this.GameState = gameState;

        string name = (ability != null) ? ability.GetName() : string.Empty;

        Hero hero = GameLogic.Instance.Player.GetHeroUsingAbility(ability);
        DisplayCurrentEquipped(hero);

        Transform equipmentNameTransform = gameObject.transform.Find("EquipmentInfo/EquipmentName");
        if (equipmentNameTransform) {
            UIManager.Instance.SetCanvasText(equipmentNameTransform.gameObject, name);
        }

        Transform equipmentDescriptionTransform = gameObject.transform.Find("EquipmentInfo/EquipmentDescription");
        if (equipmentDescriptionTransform) {
            UIManager.Instance.SetCanvasText(equipmentDescriptionTransform.gameObject, ability.GetDescription());
        }

        Transform equipmentTargetTransform = gameObject.transform.Find("EquipmentInfo/EquipmentTarget");
        if (equipmentTargetTransform) {
            UIManager.Instance.SetCanvasText(equipmentTargetTransform.gameObject, string.Format(TextManager.GetText("EquipmentObjectTarget"), ability.GetTargetDescription()));
        }

        Transform levelTransform = gameObject.transform.Find("EquipmentItem/EquipmentLevel");
        if (levelTransform) {
            // Level and rank fill the two slots of the localized format string.
            UIManager.Instance.SetCanvasText(levelTransform.gameObject, string.Format(TextManager.GetText("DisplayStatLVLLongItem"), this.Ability.GetLevel(), ability.GetRank()));
        }

        Transform chargeTransform = gameObject.transform.Find("EquipmentInfo/EquipmentUses");
        if (chargeTransform) {
            // Shows the ability's charge count through the localized charges format.
            UIManager.Instance.SetCanvasText(chargeTransform.gameObject, string.Format(TextManager.GetText("DisplayStatCharges"), this.Ability.GetCharges()));
        }

        if (ability != null)
        {
            if (!ability.CanAffordUpgrade() || !ability.CanLevelUp())
            {
                Transform upgradeTransform = gameObject.transform.Find("EquipmentItem/EquipmentEnhance");
                if (upgradeTransform)
                {
                    UIManager.Instance.EnableObject(upgradeTransform.gameObject, false);
                }
            }
        }

        if (ability != null && ability.GetIconName()!=null) {
            Sprite iconSprite = ResourceManager.Instance.LoadResource<Sprite>(ability.GetIconName());
            UIManager.Instance.EnableObject(gameObject.transform.Find("EquipmentItem/EquipmentImage").gameObject, true);
            UIManager.Instance.SetSprite(gameObject.transform.Find("EquipmentItem/EquipmentImage").gameObject, iconSprite);
        } else {
            UIManager.Instance.EnableObject(gameObject.transform.Find("EquipmentItem/EquipmentImage").gameObject, false);
        }

        Transform newIconTransform = gameObject.transform.Find("NewIcon");
        if (newIconTransform) {
            if (ability.IsNew) {
                UIManager.Instance.EnableObject(newIconTransform.gameObject, true);
            } else {
                UIManager.Instance.EnableObject(newIconTransform.gameObject, false);
            }
        }

        {
            // Each coloured point gets its own icon, while colourless gets one icon carrying the
            // number. Example: 2 red and 3 colourless adds two red icons, then one colourless icon
            // whose Text reads 3.
            AbilityResources cost = ability.GetActivationCost();

            if (cost != null) {
                for (int i = 0; i < types.Length; i++) {
                    int amount = cost.GetResource(types[i]);

                    // Zero or negative amounts add no icon.
                    if (amount > 0) {
                        switch (types[i]) {
                            case AbilityResource.NONE:
                            case AbilityResource.COLOURLESS:
                            AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/ColorlessCost", amount);
                            break;
                            case AbilityResource.RED:
                            for (int j=0; j<amount; j++) { 
                                AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/RedCost", 1);
                            }
                            break;
                            case AbilityResource.YELLOW:
                            for (int j = 0; j < amount; j++) {
                                AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", 1);
                            }
                            break;
                            case AbilityResource.GREEN:
                            for (int j = 0; j < amount; j++) {
                                AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/GreenCost", 1);
                            }
                            break;
                            case AbilityResource.BLUE:
                            for (int j = 0; j < amount; j++) {
                                AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/BlueCost", 1);
                            }
                            break;
                            case AbilityResource.PURPLE:
                            for (int j = 0; j < amount; j++) {
                                AddResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", 1);
                            }
                            break;
                        }
                    }
                }
            }
        }

        UIManager.Instance.SetButtonFadeDuration(gameObject, 0.1f);
    }

    /// <summary>
    /// Maps the generated resource to its prefab; NONE and COLOURLESS share the colourless prefab,
    /// and any other value adds nothing.
    /// </summary>
    private void AddWeaponResourceUI(AbilityResource resource, Transform costHolder) {
        switch (resource) {
            case AbilityResource.NONE:
            case AbilityResource.COLOURLESS:
            AddWeaponResourceUI("Prefabs/UI/MainMenu/PartyScreen/ColorlessCost", costHolder);
            break;
            case AbilityResource.RED:
            AddWeaponResourceUI("Prefabs/UI/MainMenu/PartyScreen/RedCost", costHolder);
            break;
            case AbilityResource.YELLOW:
            AddWeaponResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", costHolder);
            break;
            case AbilityResource.GREEN:
            AddWeaponResourceUI("Prefabs/UI/MainMenu/PartyScreen/GreenCost", costHolder);
            break;
            case AbilityResource.BLUE:
            AddWeaponResourceUI("Prefabs/UI/MainMenu/PartyScreen/BlueCost", costHolder);
            break;
            case AbilityResource.PURPLE:
            AddWeaponResourceUI("Prefabs/UI/MainMenu/PartyScreen/YellowCost", costHolder);
            break;
        }
    }

    /// <summary>
    /// Does nothing when the holder is missing or the spawn returns nothing.
    /// </summary>
    private void AddWeaponResourceUI(string prefabName, Transform costHolder) {
        if (costHolder) {
            GameObject newObject = ResourceManager.Instance.SpawnResource(prefabName);
            if (newObject) {
                newObject.transform.SetParent(costHolder);
                // SetParent keeps the world transform by default, so scale and local position are
                // reset afterwards to put the icon at the holder's origin at the game's standard
                // scale.
                newObject.transform.localScale = GameLogic.AutoLocalScale;
                newObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Finds the cost holder under GO on every call, so GO must already be set.
    /// </summary>
    private void AddResourceUI(string prefabName, int amount) {
        Transform costHolder = GO.transform.Find("EquipmentInfo/EquipmentCost");
        if (costHolder) {
            GameObject newObject = ResourceManager.Instance.SpawnResource(prefabName);
            if (newObject) {
                // The count is written only when it is above 1, so single-point icons keep the
                // prefab's own text.
                if (amount > 1) {
                    Transform costTextTransform = newObject.transform.Find("Text");
                    if (costTextTransform) {
                        UIManager.Instance.SetCanvasText(costTextTransform.gameObject, string.Format("{0}", amount));
                    }
                }

                newObject.transform.SetParent(costHolder);
                newObject.transform.localScale = GameLogic.AutoLocalScale;
                newObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// A null hero hides the marker. A hero with an icon name shows that icon. A hero without one
    /// leaves the marker as it was.
    /// </summary>
    public void DisplayCurrentEquipped(Hero EquippedHero) {
        Transform currentlyEquippedTransform = GO.transform.Find("EquipmentItem/EquipmentCurrentlyEquipped");
        if (currentlyEquippedTransform) {
            if (EquippedHero == null) {
                UIManager.Instance.EnableObject(currentlyEquippedTransform.gameObject, false);
            } else if (EquippedHero.GetIconName() != null) {
                Sprite equippedSprite = ResourceManager.Instance.LoadResource<Sprite>(EquippedHero.GetIconName());
                UIManager.Instance.SetSprite(currentlyEquippedTransform.gameObject, equippedSprite);
            } else {
            }
        }
    }

    public void SetStats(Hero hero) {

    }

    /// <summary>
    /// Routes the click by the flag set in Init; with neither flag set, nothing happens.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) {
        if (IsEquipmentScript) {
            GameState.EquipmentClick(this.Equipment, GO);
        } else if (IsAbilityScript) {
            GameState.AbilityClick(this.Ability, GO);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Real time, to match the check in Update.
        TimePressStarted = Time.realtimeSinceStartup;
        Pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData) {
        Pressed = false;
    }

    /// <summary>
    /// Leaving the card cancels the hold, so dragging off it never turns into a long press.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData) {
        Pressed = false;
    }

    /// <summary>
    /// Same routing as a click, but to the long-press handlers.
    /// </summary>
    void OnLongPress() {
        if (IsEquipmentScript) {
            GameState.EquipmentLongPressed(this.Equipment, GO);
        } else if (IsAbilityScript) {
            GameState.AbilityLongPressed(this.Ability, GO);
        }
    }
}
