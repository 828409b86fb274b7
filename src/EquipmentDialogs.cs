/*
 * Fills the main menu's equipment dialogs. Each Show method opens a named dialog through
 * MainMenuLogic, then writes localized text, sprites and button states into UI elements that it
 * looks up by name through UIManager. Stat rows come from two parallel arrays, one of stats and
 * one of text element ids, read at the same index. ShowEquipmentInfo and
 * ShowConfirmEquipmentUpgrade remember the item in static fields, and ShowConfirmEquipmentUpgrade
 * also remembers the hero. The click handlers OnUseClick and OnUpgradeClick act on those fields
 * later, so a Show call must come first, and OnUpgradeClick redraws the upgrade dialog from the
 * same fields after a level-up.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentDialogs
{
    /// <summary>
    /// Holds the item from the last ShowEquipmentInfo or ShowConfirmEquipmentUpgrade call, and
    /// OnUseClick and OnUpgradeClick read it. Only one item is held for all dialogs at once.
    /// </summary>
    private static Equipment Equipment;

    /// <summary>
    /// Holds the hero passed to the last ShowConfirmEquipmentUpgrade call, which may be null.
    /// OnUseClick equips to it and OnUpgradeClick passes it back when redrawing, while
    /// ShowEquipmentInfo leaves it unchanged.
    /// </summary>
    private static Hero Hero;

    /// <summary>
    /// Compares the hero's current stats with the stats they would have while using newItem, and
    /// shows icons of both items, the hero, and any hero already using newItem. It does not touch
    /// the static fields.
    /// </summary>
    [System.Obsolete("Interactions with equipment should be through ShowConfirmEquipmentUpgrade instead")]
    public static void ShowConfirmEquipmentEquip(Hero hero, Equipment newItem, Equipment oldItem)
    {
        MainMenuLogic.Instance.OpenDialog("EquipmentEquipDialog");
        UIManager.Instance.SetCanvasText("EquipmentEquipItemName", string.Format(TextManager.GetText("EquipmentEquipItemName"), newItem.GetName()));
        // Entry i of stats is shown in the text element statTextIds[i], so both arrays must keep
        // the same order and length.
        Stat[] stats = new Stat[5]
        {
            Stat.HITPOINTS,
            Stat.ATTACK,
            Stat.SCIENCE,
            Stat.DEFENSE,
            Stat.RESISTANCE
        };
        string[] statTextIds = new string[5]
        {
            "EquipmentEquipStatsHP",
            "EquipmentEquipStatsATK",
            "EquipmentEquipStatsSCI",
            "EquipmentEquipStatsDEF",
            "EquipmentEquipStatsRES"
        };
        for (int i = 0; i < stats.Length; i++)
        {
            Stat stat = stats[i];
            string statTextId = statTextIds[i];
            // Both values are rounded to whole numbers before they are compared, so small
            // differences count as equal. Example: a current 12.4 and a potential 12.6 become 12
            // and 13, so the row turns green.
            float currentValue = Mathf.RoundToInt(hero.GetStat(stat));
            float newValue = Mathf.RoundToInt(hero.GetPotentialStat(stat, newItem));
            UIManager.Instance.SetCanvasText(statTextId, string.Format(TextManager.GetText("EquipmentStatChange"), currentValue, newValue));
            if ((int)currentValue == (int)newValue)
            {
                // Equal rounded values get a dark gray instead of red or green.
                UIManager.Instance.SetCanvasTextColor(statTextId, new Color(0.19607843f, 0.19607843f, 0.19607843f, 1f));
            }
            else if (currentValue > newValue)
            {
                UIManager.Instance.SetCanvasTextColor(statTextId, Color.red);
            }
            else
            {
                UIManager.Instance.SetCanvasTextColor(statTextId, Color.green);
            }
        }
        // Names the hero that already holds the new item as a warning; otherwise the line is
        // cleared so text from an earlier showing does not remain.
        Hero heroUsingEquipment = GameLogic.Instance.Player.GetHeroUsingEquipment(newItem);
        if (heroUsingEquipment != null)
        {
            UIManager.Instance.SetCanvasText("EquipmentEquipEquippedBy", string.Format(TextManager.GetText("WarningEquippedBy"), heroUsingEquipment.GetName()));
        }
        else
        {
            UIManager.Instance.SetCanvasText("EquipmentEquipEquippedBy", string.Empty);
        }
        // Each image is hidden when there is no icon name, so no sprite from a previous showing
        // stays visible.
        if (newItem != null && newItem.GetIconName() != null)
        {
            Sprite sprite = ResourceManager.Instance.LoadResource<Sprite>(newItem.GetIconName());
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipNewItemImage/Image"), true);
            UIManager.Instance.SetSprite(UIManager.Instance.Find("EquipmentEquipNewItemImage/Image"), sprite);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipNewItemImage/Image"), false);
        }
        if (oldItem != null && oldItem.GetIconName() != null)
        {
            Sprite oldItemSprite = ResourceManager.Instance.LoadResource<Sprite>(oldItem.GetIconName());
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipOldItemImage/Image"), true);
            UIManager.Instance.SetSprite(UIManager.Instance.Find("EquipmentEquipOldItemImage/Image"), oldItemSprite);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipOldItemImage/Image"), false);
        }
        if (hero.GetIconName() != null)
        {
            Sprite heroSprite = ResourceManager.Instance.LoadResource<Sprite>(hero.GetIconName());
            // Visibility is toggled on the whole hero image holder, while the sprite is set on its
            // child Image.
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipHeroImage"), true);
            UIManager.Instance.SetSprite(UIManager.Instance.Find("EquipmentEquipHeroImage/Image"), heroSprite);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipHeroImage"), false);
        }
    }

    /// <summary>
    /// Shows one item's name, weapon type, rounded stats, passive ability and current user, and
    /// stores the item for the click handlers.
    /// </summary>
    [System.Obsolete("Interactions with equipment should be through ShowConfirmEquipmentUpgrade instead")]
    public static void ShowEquipmentInfo(Equipment equipment)
    {
        Equipment = equipment;
        MainMenuLogic.Instance.OpenDialog("EquipmentInfoDialog");
        UIManager.Instance.SetCanvasText("EquipmentInfoItemName", equipment.GetName());
        string text = string.Empty;
        // Only weapons get a type line, localized from the key WeaponType_ followed by the weapon
        // type; other items show an empty line.
        if (equipment is Weapon)
        {
            text = TextManager.GetText("WeaponType_" + ((Weapon)equipment).GetWeaponType());
        }
        UIManager.Instance.SetCanvasText("EquipmentInfoTypeText", text);
        UIManager.Instance.SetCanvasText("EquipmentInfoStatsATK", string.Format(TextManager.GetText("DisplayStatATK"), Mathf.RoundToInt(equipment.GetStat(Stat.ATTACK))));
        UIManager.Instance.SetCanvasText("EquipmentInfoStatsSCI", string.Format(TextManager.GetText("DisplayStatSCI"), Mathf.RoundToInt(equipment.GetStat(Stat.SCIENCE))));
        UIManager.Instance.SetCanvasText("EquipmentInfoStatsDEF", string.Format(TextManager.GetText("DisplayStatDEF"), Mathf.RoundToInt(equipment.GetStat(Stat.DEFENSE))));
        UIManager.Instance.SetCanvasText("EquipmentInfoStatsRES", string.Format(TextManager.GetText("DisplayStatRES"), Mathf.RoundToInt(equipment.GetStat(Stat.RESISTANCE))));
        UIManager.Instance.SetCanvasText("EquipmentInfoStatsHP", string.Format(TextManager.GetText("DisplayStatHP"), Mathf.RoundToInt(equipment.GetStat(Stat.HITPOINTS))));
        // Without a passive ability, the name falls back to the localized empty-passive text and
        // the description stays empty.
        string passiveName = TextManager.GetText("EmptyPassiveAbilityName");
        string passiveDescription = string.Empty;
        if (equipment.GetPassiveAbility() != null)
        {
            passiveName = equipment.GetPassiveAbility().GetName();
            passiveDescription = equipment.GetPassiveAbility().GetDescription();
        }
        UIManager.Instance.SetCanvasText("EquipmentInfoPassive", string.Format(TextManager.GetText("PassiveAbilityName"), passiveName));
        UIManager.Instance.SetCanvasText("EquipmentInfoPassiveDescription", passiveDescription);
        Hero heroUsingEquipment = GameLogic.Instance.Player.GetHeroUsingEquipment(equipment);
        if (heroUsingEquipment != null)
        {
            UIManager.Instance.SetCanvasText("EquipmentInfoEquippedBy", string.Format(TextManager.GetText("EquippedBy"), heroUsingEquipment.GetName()));
        }
        else
        {
            UIManager.Instance.SetCanvasText("EquipmentInfoEquippedBy", string.Empty);
        }
        if (equipment.GetIconName() != null)
        {
            Sprite sprite = ResourceManager.Instance.LoadResource<Sprite>(equipment.GetIconName());
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentInfoDialog/Image/Image"), true);
            UIManager.Instance.SetSprite(UIManager.Instance.Find("EquipmentInfoDialog/Image/Image"), sprite);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentInfoDialog/Image/Image"), false);
        }
    }

    /// <summary>
    /// Shows the upgrade confirmation for an item: its level, generated resource, icon, rarity,
    /// passive, the cost per resource, and the stat change one level up. It stores the equipment
    /// and hero for OnUseClick and OnUpgradeClick, and OnUpgradeClick calls it again after a
    /// level-up to refresh.
    /// </summary>
    public static void ShowConfirmEquipmentUpgrade(Equipment equipment, Hero hero = null)
    {
        Equipment = equipment;
        Hero = hero;
        MainMenuLogic.Instance.OpenDialog("ConfirmEquipmentUpgradeDialog");
        UIManager.Instance.SetCanvasText("ConfirmEquipmentUpgradeName", string.Format(TextManager.GetText("UpgradeItemName"), equipment.GetName(), equipment.GetLevel()));
        // The item is cast to Weapon to read the resource it generates. When no circle sprite
        // exists for that resource, the whole Generates holder is hidden.
        Sprite resourceCircle = PreparationDialogs.GetResourceCircle(((Weapon)equipment).GetGeneratedResource());
        if (resourceCircle != null)
        {
            UIManager.Instance.SetSprite(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/GeneratesHolder/Generates"), resourceCircle);
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/GeneratesHolder"), true);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/GeneratesHolder"), false);
        }
        Sprite sprite = null;
        if (equipment != null && equipment.GetIconName() != null)
        {
            sprite = ResourceManager.Instance.LoadResource<Sprite>(equipment.GetIconName());
        }
        // Falls back to a placeholder icon both when the item has no icon name and when loading
        // the named icon returns null.
        if (sprite == null)
        {
            sprite = ResourceManager.Instance.LoadResource<Sprite>("assets://abilities-icons/none");
        }
        UIManager.Instance.SetSprite(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentAbility/AbilityBackground/Image"), sprite);
        Sprite rarityIcon = PreparationDialogs.GetRarityIcon(equipment.GetRarity());
        UIManager.Instance.SetSprite(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentRarity"), rarityIcon);
        Stat[] stats = new Stat[5]
        {
            Stat.HITPOINTS,
            Stat.ATTACK,
            Stat.SCIENCE,
            Stat.DEFENSE,
            Stat.RESISTANCE
        };
        string[] statTextIds = new string[5]
        {
            "ConfirmEquipmentStatsHP",
            "ConfirmEquipmentStatsATK",
            "ConfirmEquipmentStatsSCI",
            "ConfirmEquipmentStatsDEF",
            "ConfirmEquipmentStatsRES"
        };
        // The passive description, not its name, goes into the PassiveAbilityName format; without
        // a passive, the empty-passive text is used.
        string text = TextManager.GetText("EmptyPassiveAbilityName");
        if (equipment.GetPassiveAbility() != null)
        {
            text = equipment.GetPassiveAbility().GetDescription();
        }
        UIManager.Instance.SetCanvasText(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentPassive"), string.Format(TextManager.GetText("PassiveAbilityName"), text));
        string costText = string.Empty;
        List<ResourceCost> resourceCosts = equipment.GetResourceCosts();
        if (resourceCosts != null)
        {
            foreach (ResourceCost item in resourceCosts)
            {
                string resourceName = TextManager.GetText(item.GetResourceType().ToString());
                // The remaining amount is what the player would have after paying, and it picks
                // the format. Example: owning 30 of a resource against a cost of 50 gives -20, so
                // the not-enough format is used; owning 50 gives 0, which still counts as
                // affordable.
                int resource = Player.Instance.GetResource(item.GetResourceType());
                int remaining = resource - item.GetAmount();
                if (remaining >= 0)
                {
                    costText += string.Format(TextManager.GetText("UpgradeAbilityCost"), resourceName, resource, remaining, item.GetAmount());
                }
                else
                {
                    costText += string.Format(TextManager.GetText("UpgradeAbilityCostNotEnough"), resourceName, resource, remaining, item.GetAmount());
                }
                // Every cost line ends with a newline, so the text ends with one too; a null cost
                // list leaves the text empty.
                costText += System.Environment.NewLine;
            }
        }
        UIManager.Instance.SetCanvasText("ConfirmEquipmentUpgradeCost", costText);
        // When the item cannot level up, the confirm button is disabled and level and stats show
        // the same value on both sides of the change format.
        if (!equipment.CanLevelUp())
        {
            UIManager.Instance.EnableButton(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmButton"), false);
            UIManager.Instance.SetCanvasText("ConfirmEquipmentUpgradeLevel", string.Format(TextManager.GetText("UpgradeLevel"), equipment.GetLevel(), equipment.GetLevel()));
            for (int i = 0; i < stats.Length; i++)
            {
                Stat stat = stats[i];
                string canvasElementId = statTextIds[i];
                float value = Mathf.RoundToInt(equipment.GetStat(stat));
                UIManager.Instance.SetCanvasText(canvasElementId, string.Format(TextManager.GetText("EquipmentStatChange"), value, value));
            }
        }
        else
        {
            // The button is enabled first and then disabled again if the player cannot pay, so its
            // state is set on every path.
            UIManager.Instance.EnableButton(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmButton"), true);
            if (!equipment.CanAffordUpgrade())
            {
                UIManager.Instance.EnableButton(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmButton"), false);
            }
            for (int j = 0; j < stats.Length; j++)
            {
                Stat stat = stats[j];
                string canvasElementId = statTextIds[j];
                float currentValue = Mathf.RoundToInt(equipment.GetStat(stat));
                // The next-level value adds one level's gain to the unrounded stat before
                // rounding. Example: 10.4 plus 0.3 gives 10.7, shown as 10 to 11 (higher); 10.1
                // plus 0.2 gives 10.3, shown as 10 to 10 (equal).
                float nextLevelValue = Mathf.RoundToInt(equipment.GetStat(stat) + equipment.GetStatPerLevel(stat));
                if ((int)currentValue == (int)nextLevelValue)
                {
                    UIManager.Instance.SetCanvasText(canvasElementId, string.Format(TextManager.GetText("EquipmentStatChangeEqual"), currentValue, nextLevelValue));
                }
                else if (currentValue > nextLevelValue)
                {
                    UIManager.Instance.SetCanvasText(canvasElementId, string.Format(TextManager.GetText("EquipmentStatChangeLower"), currentValue, nextLevelValue));
                }
                else
                {
                    UIManager.Instance.SetCanvasText(canvasElementId, string.Format(TextManager.GetText("EquipmentStatChangeHigher"), currentValue, nextLevelValue));
                }
            }
        }
        // The text over the upgrade background is hidden once the level has reached the rank, and
        // shown while the level is below it.
        if (equipment.GetLevel() >= equipment.GetRank())
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentUpgradeBackground/Text"), false);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentUpgradeBackground/Text"), true);
        }
        // Draws the level-against-rank display into the UpgradeHolder.
        PreparationDialogs.SetWeaponUpgradeUI(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentUpgradeBackground/UpgradeHolder"), equipment.GetLevel(), equipment.GetRank());
    }

    /// <summary>
    /// Shows the destroy confirmation: refunds per resource, a warning, level and rank, the hero
    /// currently using the item, and its icon. It does not store the item in the static fields.
    /// </summary>
    public static void ShowConfirmEquipmentDestroy(Equipment equipment)
    {
        MainMenuLogic.Instance.OpenDialog("ConfirmEquipmentDestroyDialog");
        UIManager.Instance.SetCanvasText("ConfirmEquipmentDestroyName", string.Format(TextManager.GetText("DestroyItemName"), equipment.GetName()));
        string text = string.Empty;
        Dictionary<ResourceType, float> destroyRefunds = equipment.GetDestroyRefunds();
        if (destroyRefunds != null)
        {
            foreach (KeyValuePair<ResourceType, float> item in destroyRefunds)
            {
                string resourceName = TextManager.GetText(item.Key.ToString());
                // Refund amounts are rounded up, so 2.1 is shown as 3. Each refund line ends with
                // a newline, and a null refund map leaves the text empty.
                text += string.Format(TextManager.GetText("DestroyRefund"), resourceName, Mathf.CeilToInt(item.Value));
                text += "\n";
            }
        }
        UIManager.Instance.SetCanvasText("ConfirmEquipmentDestroyCost", text);
        UIManager.Instance.SetCanvasText("ConfirmEquipmentDestroyWarning", TextManager.GetText("DestroyWarning"));
        UIManager.Instance.SetCanvasText("ConfirmEquipmentDestroyLevel", string.Format(TextManager.GetText("DisplayStatLVLLongItem"), equipment.GetLevel(), equipment.GetRank()));
        Hero heroUsingEquipment = GameLogic.Instance.Player.GetHeroUsingEquipment(equipment);
        if (heroUsingEquipment != null)
        {
            UIManager.Instance.SetCanvasText("ConfirmEquipmentDestroyEquippedBy", string.Format(TextManager.GetText("WarningEquippedBy"), heroUsingEquipment.GetName()));
        }
        else
        {
            UIManager.Instance.SetCanvasText("ConfirmEquipmentDestroyEquippedBy", string.Empty);
        }
        if (equipment.GetIconName() != null)
        {
            Sprite sprite = ResourceManager.Instance.LoadResource<Sprite>(equipment.GetIconName());
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmEquipmentDestroyImage/Image"), true);
            UIManager.Instance.SetSprite(UIManager.Instance.Find("ConfirmEquipmentDestroyImage/Image"), sprite);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmEquipmentDestroyImage/Image"), false);
        }
    }

    /// <summary>
    /// Equips the stored item to the stored hero, so ShowConfirmEquipmentUpgrade must have run
    /// first. The as-cast yields null when the stored item is not a Weapon.
    /// </summary>
    public static void OnUseClick()
    {
        Player.Instance.EquipWeapon(Hero, Equipment as Weapon);
        Analytics.Instance.GenericSendEvent("Preparation", "EquipWeapon", Equipment.GetNameKey());
        // After equipping, the hero info is reloaded and the item selection dialog is closed.
        PreparationDialogs.LoadHeroInfo();
        MainMenuLogic.Instance.CloseSelectItemDialog(UIManager.Instance.Find("SelectItemDialog"));
    }

    /// <summary>
    /// Levels up the stored item and redraws the upgrade dialog with the new level, costs and
    /// stats.
    /// </summary>
    public static void OnUpgradeClick()
    {
        Equipment equipment = Equipment;
        if (equipment != null)
        {
            // A save is scheduled only when LevelUp reports success; the weapon list and the
            // dialog are refreshed either way.
            if (equipment.LevelUp())
            {
                GameLogic.Instance.ScheduleSaveGame();
            }
            PreparationDialogs.RefreshWeaponsList();
            ShowConfirmEquipmentUpgrade(Equipment, Hero);
        }
    }
}
