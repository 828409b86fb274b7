/*
 * Holds one progress frontier. Update accepts only a later (zone, mission) pair: with current
 * (1,5), the pair (2,0) is taken and (1,3) is ignored.
 */
using SimpleJSON;

public class WorldProgress : ISerializable
{
	public WorldProgress(int zoneIndex, int missionIndex)
	{
		ZoneIndex = zoneIndex;
		MissionIndex = missionIndex;
	}

	public int ZoneIndex { get; private set; }
	public int MissionIndex { get; private set; }

	public JSONNode ToJSON()
	{
		var json = new JSONClass();
		json["zoneIndex"].AsInt = ZoneIndex;
		json["missionIndex"].AsInt = MissionIndex;
		return json;
	}

	public static WorldProgress FromJSON(JSONClass json)
	{
		return new WorldProgress(
			json["zoneIndex"].AsInt,
			json["missionIndex"].AsInt
		);
	}

	public void Update(int newZoneIndex, int newMissionIndex)
	{
		if (newZoneIndex > ZoneIndex || (newZoneIndex == ZoneIndex && newMissionIndex > MissionIndex))
		{
			ZoneIndex = newZoneIndex;
			MissionIndex = newMissionIndex;
		}
	}
}
