/*
 * Holds an ability's localization name key and nonzero numeric ID. It saves and loads both through
 * SimpleJSON, and looks up display name and description text through TextManager using that key.
 */
using System;
using SimpleJSON;

public class Ability : ISerializable
{
    protected string NameKey;
    protected int ID;

    public Ability(string nameKey, int id=0)
    {
        // Zero is rejected, so every constructed ability starts with a nonzero ID.
        if (id == 0)
        {
            throw new ArgumentOutOfRangeException("id", "id must not be 0");
        }
        this.NameKey = nameKey;
        this.ID = id;
    }

    public void LoadValuesFromJson(JSONNode json)
    {
        NameKey = json["nameKey"];
        ID = json["id"].AsInt;
    }

    public virtual JSONNode ToJSON()
    {
        JSONNode data = new JSONClass();
        data["nameKey"] = NameKey;
        data["id"].AsInt = ID;
        return data;
    }

    public string GetName()
    {
        return TextManager.GetText(NameKey);
    }

    public string GetDescription()
    {
        // The description key is the name key with "Description" appended, e.g. "Fireball" becomes
        // "FireballDescription".
        return TextManager.GetText(string.Format("{0}Description", NameKey));
    }

    public string GetNameKey()
    {
        return NameKey;
    }

    public int GetID()
    {
        return ID;
    }
}
