/*
 * Reward that becomes a freshly generated weapon. It stores a weapon name and a min and max value,
 * and when collected it builds the weapon through WeaponDatabase and adds it to the player's
 * equipment. It also uses a weapon-specific reward prefab.
 */
using SimpleJSON;

public class WeaponLootItem : EquipmentLootItem
{
    public WeaponLootItem(string name, float min = 1.0f, float max = 1.0f) : base(name, min, max)
    {
    }

    /// <summary>
    /// The 'new' keyword hides EquipmentLootItem's static FromJSON, so callers must name this type
    /// to get a WeaponLootItem.
    /// </summary>
    public static new WeaponLootItem FromJSON(JSONClass json)
    {
        string name = json["name"].Value;
        float min = json["min"].AsFloat;
        float max = json["max"].AsFloat;

        WeaponLootItem lootItem = new WeaponLootItem(name, min, max);
        lootItem.FromJSONCore();

        return lootItem;
    }

    public override JSONNode ToJSON()
    {
        // The base fields are written first, then the 'class' tag is set so that parsing recreates
        // this subtype.
        JSONNode json = base.ToJSON();
        json["class"] = "WeaponLootItem";
        return json;
    }

    public override void Collect()
    {
        // The stored Name, Min and Max are passed to the database on every collect, so each
        // collect builds a new weapon object.
        Weapon weapon = WeaponDatabase.Instance.GenerateWeapon(Name, Min, Max);
        GameLogic.Instance.Player.AddEquipment(weapon);
    }

    public override string GetIconName()
    {
        // A throwaway weapon built with 0 and 1 is used only to read its icon name.
        Weapon weapon = WeaponDatabase.Instance.GenerateWeapon(Name, 0f, 1f);
        if (weapon != null) {
            return weapon.GetIconName();
        }
        return null;
    }

    public override string GetPrefabName()
    {
        return "Prefabs/Battle/UI/WeaponLootRewardItem";
    }
}
