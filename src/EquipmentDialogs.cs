using System.Collections.Generic;
using UnityEngine;

public class EquipmentDialogs
{
    private static Equipment Equipment;

    private static Hero Hero;

    [System.Obsolete("Interactions with equipment should be through ShowConfirmEquipmentUpgrade instead")]
    public static void ShowConfirmEquipmentEquip(Hero hero, Equipment newItem, Equipment oldItem)
    {
        MainMenuLogic.Instance.OpenDialog("EquipmentEquipDialog");
        UIManager.Instance.SetCanvasText("EquipmentEquipItemName", string.Format(TextManager.GetText("EquipmentEquipItemName"), newItem.GetName()));
        Stat[] array = new Stat[5]
        {
            Stat.HITPOINTS,
            Stat.ATTACK,
            Stat.SCIENCE,
            Stat.DEFENSE,
            Stat.RESISTANCE
        };
        string[] array2 = new string[5]
        {
            "EquipmentEquipStatsHP",
            "EquipmentEquipStatsATK",
            "EquipmentEquipStatsSCI",
            "EquipmentEquipStatsDEF",
            "EquipmentEquipStatsRES"
        };
        for (int i = 0; i < array.Length; i++)
        {
            Stat index = array[i];
            string text = array2[i];
            float num = Mathf.RoundToInt(hero.GetStat(index));
            float num2 = Mathf.RoundToInt(hero.GetPotentialStat(index, newItem));
            UIManager.Instance.SetCanvasText(text, string.Format(TextManager.GetText("EquipmentStatChange"), num, num2));
            if ((int)num == (int)num2)
            {
                UIManager.Instance.SetCanvasTextColor(text, new Color(0.19607843f, 0.19607843f, 0.19607843f, 1f));
            }
            else if (num > num2)
            {
                UIManager.Instance.SetCanvasTextColor(text, Color.red);
            }
            else
            {
                UIManager.Instance.SetCanvasTextColor(text, Color.green);
            }
        }
        Hero heroUsingEquipment = GameLogic.Instance.Player.GetHeroUsingEquipment(newItem);
        if (heroUsingEquipment != null)
        {
            UIManager.Instance.SetCanvasText("EquipmentEquipEquippedBy", string.Format(TextManager.GetText("WarningEquippedBy"), heroUsingEquipment.GetName()));
        }
        else
        {
            UIManager.Instance.SetCanvasText("EquipmentEquipEquippedBy", string.Empty);
        }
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
            Sprite sprite2 = ResourceManager.Instance.LoadResource<Sprite>(oldItem.GetIconName());
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipOldItemImage/Image"), true);
            UIManager.Instance.SetSprite(UIManager.Instance.Find("EquipmentEquipOldItemImage/Image"), sprite2);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipOldItemImage/Image"), false);
        }
        if (hero.GetIconName() != null)
        {
            Sprite sprite3 = ResourceManager.Instance.LoadResource<Sprite>(hero.GetIconName());
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipHeroImage"), true);
            UIManager.Instance.SetSprite(UIManager.Instance.Find("EquipmentEquipHeroImage/Image"), sprite3);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("EquipmentEquipHeroImage"), false);
        }
    }

    [System.Obsolete("Interactions with equipment should be through ShowConfirmEquipmentUpgrade instead")]
    public static void ShowEquipmentInfo(Equipment equipment)
    {
        Equipment = equipment;
        MainMenuLogic.Instance.OpenDialog("EquipmentInfoDialog");
        UIManager.Instance.SetCanvasText("EquipmentInfoItemName", equipment.GetName());
        string text = string.Empty;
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
        string text2 = TextManager.GetText("EmptyPassiveAbilityName");
        string text3 = string.Empty;
        if (equipment.GetPassiveAbility() != null)
        {
            text2 = equipment.GetPassiveAbility().GetName();
            text3 = equipment.GetPassiveAbility().GetDescription();
        }
        UIManager.Instance.SetCanvasText("EquipmentInfoPassive", string.Format(TextManager.GetText("PassiveAbilityName"), text2));
        UIManager.Instance.SetCanvasText("EquipmentInfoPassiveDescription", text3);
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

    public static void ShowConfirmEquipmentUpgrade(Equipment equipment, Hero hero = null)
    {
        Equipment = equipment;
        Hero = hero;
        MainMenuLogic.Instance.OpenDialog("ConfirmEquipmentUpgradeDialog");
        UIManager.Instance.SetCanvasText("ConfirmEquipmentUpgradeName", string.Format(TextManager.GetText("UpgradeItemName"), equipment.GetName(), equipment.GetLevel()));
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
        if (sprite == null)
        {
            sprite = ResourceManager.Instance.LoadResource<Sprite>("assets://abilities-icons/none");
        }
        UIManager.Instance.SetSprite(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentAbility/AbilityBackground/Image"), sprite);
        Sprite rarityIcon = PreparationDialogs.GetRarityIcon(equipment.GetRarity());
        UIManager.Instance.SetSprite(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentRarity"), rarityIcon);
        Stat[] array = new Stat[5]
        {
            Stat.HITPOINTS,
            Stat.ATTACK,
            Stat.SCIENCE,
            Stat.DEFENSE,
            Stat.RESISTANCE
        };
        string[] array2 = new string[5]
        {
            "ConfirmEquipmentStatsHP",
            "ConfirmEquipmentStatsATK",
            "ConfirmEquipmentStatsSCI",
            "ConfirmEquipmentStatsDEF",
            "ConfirmEquipmentStatsRES"
        };
        string text = TextManager.GetText("EmptyPassiveAbilityName");
        if (equipment.GetPassiveAbility() != null)
        {
            text = equipment.GetPassiveAbility().GetDescription();
        }
        UIManager.Instance.SetCanvasText(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentPassive"), string.Format(TextManager.GetText("PassiveAbilityName"), text));
        string text2 = string.Empty;
        List<ResourceCost> resourceCosts = equipment.GetResourceCosts();
        if (resourceCosts != null)
        {
            foreach (ResourceCost item in resourceCosts)
            {
                string arg = TextManager.GetText(item.GetResourceType().ToString());
                int resource = Player.Instance.GetResource(item.GetResourceType());
                int num = resource - item.GetAmount();
                if (num >= 0)
                {
                    text2 += string.Format(TextManager.GetText("UpgradeAbilityCost"), arg, resource, num, item.GetAmount());
                }
                else
                {
                    text2 += string.Format(TextManager.GetText("UpgradeAbilityCostNotEnough"), arg, resource, num, item.GetAmount());
                }
                text2 += System.Environment.NewLine;
            }
        }
        UIManager.Instance.SetCanvasText("ConfirmEquipmentUpgradeCost", text2);
        if (!equipment.CanLevelUp())
        {
            UIManager.Instance.EnableButton(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmButton"), false);
            UIManager.Instance.SetCanvasText("ConfirmEquipmentUpgradeLevel", string.Format(TextManager.GetText("UpgradeLevel"), equipment.GetLevel(), equipment.GetLevel()));
            for (int i = 0; i < array.Length; i++)
            {
                Stat stat = array[i];
                string canvasElementId = array2[i];
                float stat2 = Mathf.RoundToInt(equipment.GetStat(stat));
                UIManager.Instance.SetCanvasText(canvasElementId, string.Format(TextManager.GetText("EquipmentStatChange"), stat2, stat2));
            }
        }
        else
        {
            UIManager.Instance.EnableButton(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmButton"), true);
            if (!equipment.CanAffordUpgrade())
            {
                UIManager.Instance.EnableButton(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmButton"), false);
            }
            for (int j = 0; j < array.Length; j++)
            {
                Stat stat3 = array[j];
                string canvasElementId2 = array2[j];
                float num2 = Mathf.RoundToInt(equipment.GetStat(stat3));
                float num3 = Mathf.RoundToInt(equipment.GetStat(stat3) + equipment.GetStatPerLevel(stat3));
                if ((int)num2 == (int)num3)
                {
                    UIManager.Instance.SetCanvasText(canvasElementId2, string.Format(TextManager.GetText("EquipmentStatChangeEqual"), num2, num3));
                }
                else if (num2 > num3)
                {
                    UIManager.Instance.SetCanvasText(canvasElementId2, string.Format(TextManager.GetText("EquipmentStatChangeLower"), num2, num3));
                }
                else
                {
                    UIManager.Instance.SetCanvasText(canvasElementId2, string.Format(TextManager.GetText("EquipmentStatChangeHigher"), num2, num3));
                }
            }
        }
        if (equipment.GetLevel() >= equipment.GetRank())
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentUpgradeBackground/Text"), false);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentUpgradeBackground/Text"), true);
        }
        PreparationDialogs.SetWeaponUpgradeUI(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog/ConfirmEquipmentUpgradeBackground/UpgradeHolder"), equipment.GetLevel(), equipment.GetRank());
    }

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
                string arg = TextManager.GetText(item.Key.ToString());
                text += string.Format(TextManager.GetText("DestroyRefund"), arg, Mathf.CeilToInt(item.Value));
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

    public static void OnUseClick()
    {
        Player.Instance.EquipWeapon(Hero, Equipment as Weapon);
        Analytics.Instance.GenericSendEvent("Preparation", "EquipWeapon", Equipment.GetNameKey());
        PreparationDialogs.LoadHeroInfo();
        MainMenuLogic.Instance.CloseSelectItemDialog(UIManager.Instance.Find("SelectItemDialog"));
    }

    public static void OnUpgradeClick()
    {
        Equipment equipment = Equipment;
        if (equipment != null)
        {
            if (equipment.LevelUp())
            {
                GameLogic.Instance.ScheduleSaveGame();
            }
            PreparationDialogs.RefreshWeaponsList();
            ShowConfirmEquipmentUpgrade(Equipment, Hero);
        }
    }
}
