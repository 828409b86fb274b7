using UnityEngine;
using SimpleJSON;

public partial class MissionPrerequisite : Prerequisite
{
    private string MissionName;
    private DifficultyTier Difficulty;

    public MissionPrerequisite(string r_missionName, DifficultyTier difficulty = DifficultyTier.NORMAL)
    {
        MissionName = r_missionName;
        Difficulty = difficulty;
    }

    public static MissionPrerequisite FromJSON(JSONClass json)
    {
        string missionName = json["missionName"].Value;
        DifficultyTier difficulty = (DifficultyTier)json["difficulty"].AsInt;
        MissionPrerequisite result = new MissionPrerequisite(missionName, difficulty);
        result.FromJSONCore(json);
        return result;
    }

    public override JSONClass ToJSON()
    {
        JSONClass json = ToJSONCore();
        json["class"] = "MissionPrerequisite";
        json["missionName"] = MissionName;
        json["difficulty"].AsInt = (int)Difficulty;
        return json;
    }

    public override string getShortDescription()
    {
        return string.Empty;
    }

    public override string getLongDescription()
    {
        return string.Empty;
    }
}
