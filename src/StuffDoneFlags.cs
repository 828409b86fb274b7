/*
 * A string-to-string table of named flags, saved as a JSON object under a "flags" key. Integers
 * are stored as decimal text and parsed back on read, with a caller default for entries that are
 * missing or cannot be parsed. LoadFromJSON replaces all current flags with those in the JSON.
 */
using System.Collections.Generic;
using SimpleJSON;

public class StuffDoneFlags : ISerializable
{
    public StuffDoneFlags()
    {

    }

    public JSONNode SaveToJSON()
    {
        return ToJSON();
    }

    public JSONNode ToJSON()
    {
        JSONClass json = new JSONClass();
        JSONClass jsonFlags = new JSONClass();
        foreach (var entry in Flags)
        {
            jsonFlags[entry.Key] = entry.Value;
        }

        json["flags"] = jsonFlags;

        return json;
    }

    public void LoadFromJSON(JSONClass json)
    {
        // Cleared first so that flags absent from the saved data do not survive a load.
        Flags.Clear();
        JSONClass flags = json["flags"].AsObject;
        foreach (var key in flags.GetKeys())
        {
            SetFlag(key, flags[key].Value);
        }
    }

    public string GetFlag(string key, string defaultValue = "")
    {
        string value = null;
        if(Flags.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public int GetFlagAsInt(string key, int defaultValue = 0)
    {
        int value = 0;
        string flagValue = null;
        if(Flags.TryGetValue(key, out flagValue))
        {
            // A stored value that is not an integer, such as "yes", returns the default, just as a
            // missing key does.
            if(int.TryParse(flagValue, out value))
            {
                return value;
            }
            return defaultValue;
        }
        return defaultValue;
    }

    public void SetFlag(string key, string value)
    {
        // Overwrites any existing value for the key.
        Flags[key] = value;
    }

    public void SetFlag(string key, int value)
    {
        Flags[key] = value.ToString();
    }

    public void clearMissionFlag(string key)
    {
        Flags.Remove(key);
    }


    /// <summary>
    /// Values are stored as strings, and the int overloads convert on the way in and out.
    /// </summary>
    Dictionary<string, string> Flags = new Dictionary<string, string>();
    
    public const string UPGRADE_TUTORIAL = "UpgradeTutorial";
    public const string MISSION_TUTORIAL = "MissionTutorial";
}
