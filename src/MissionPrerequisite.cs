/*
 * A prerequisite tied to one mission, named by key, and a difficulty tier that defaults to NORMAL.
 * isMet looks up the mission, then scans every zone of every world for the slot holding that same
 * mission object. It then asks MissionManager whether the mission is completed, using that world's
 * name key, the zone index and the mission index. Both descriptions are empty.
 */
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
        // Difficulty is stored as its integer enum value.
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

    // Met when that mission is completed at that difficulty in the world that holds it.
    public override bool isMet(PrerequisiteContext context = null)
    {
        // A name the database cannot resolve gives null. The scan then never matches, so the
        // result is false.
        Mission mission = MissionDatabase.Instance.Get(MissionName);
        foreach (World world in WorldDatabase.Instance.GetWorlds())
        {
            for (int z = 0; z < world.GetNumberOfZones(); z++)
            {
                Zone zone = world.GetZone(z);
                // The loop condition skips zones that come back null.
                for (int m = 0; zone != null && m < zone.GetNumberOfMissions(); m++)
                {
                    if (mission != null && zone.GetMission(m) == mission)
                    {
                        // Only the first slot holding the mission is checked. Later slots holding
                        // the same mission are not consulted.
                        return MissionManager.Instance.HasCompletedMission(world.GetNameKey(), z, m, Difficulty);
                    }
                }
            }
        }
        return false;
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
