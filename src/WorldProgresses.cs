/*
 * Stores every progress frontier, keyed by world name and then tier. GetProgress creates missing
 * entries at (0,0), so it never returns null. Each lookup adds an entry that is saved later. In
 * JSON, each tier is written as its integer in string form.
 */
using System.Collections.Generic;
using SimpleJSON;

public class WorldProgresses : ISerializable
{
	//This is the main dictionary containing all progresses world -> difficulty -> progress
	private Dictionary<string, Dictionary<DifficultyTier, WorldProgress>> worldToDifficultyProgress = new Dictionary<string, Dictionary<DifficultyTier, WorldProgress>>();

	public WorldProgresses()
	{
	}

	public Dictionary<string, Dictionary<DifficultyTier, WorldProgress>> GetWorlds()
	{
		return this.worldToDifficultyProgress;
	}

	public void SetProgress(string world, DifficultyTier difficulty, int zone, int mission)
	{
		// Forward only, like WorldProgress.Update, so a lower pair changes nothing.
		GetProgress(world, difficulty).Update(zone, mission);
	}

	public WorldProgress GetProgress(string world, DifficultyTier difficulty)
	{
		Dictionary<DifficultyTier, WorldProgress> worldProgress;
		// Creates the world and tier entries on first lookup.
		if (!worldToDifficultyProgress.TryGetValue(world, out worldProgress))
		{
			worldProgress = new Dictionary<DifficultyTier, WorldProgress>();
			worldToDifficultyProgress[world] = worldProgress;
		}

		WorldProgress progress;
		if (!worldProgress.TryGetValue(difficulty, out progress))
		{
			progress = new WorldProgress(0, 0);
			worldProgress[difficulty] = progress;
		}
		return progress;
	}

	public void LoadFromJSON(JSONClass json)
	{

		// Loading replaces all progress. Worlds missing from the JSON are dropped.
		worldToDifficultyProgress.Clear();

		foreach (string worldKey in json.GetKeys())
		{
			JSONClass jsonWorld = json[worldKey].AsObject;
			worldToDifficultyProgress[worldKey] = new Dictionary<DifficultyTier, WorldProgress>();

			foreach (string difficultyKey in jsonWorld.GetKeys())
			{
				// Keys must be integer strings. "1" becomes the tier with value 1, and a
				// non-numeric key makes int.Parse throw.
				DifficultyTier difficulty = (DifficultyTier)(int.Parse(difficultyKey));
				worldToDifficultyProgress[worldKey][difficulty] = WorldProgress.FromJSON(jsonWorld[difficultyKey].AsObject);
			}
		}
	}

	public JSONNode ToJSON()
	{
		var json = new JSONClass();

		foreach (KeyValuePair<string, Dictionary<DifficultyTier, WorldProgress>> kvp1 in worldToDifficultyProgress)
		{
			var worldJson = new JSONClass();
			foreach (KeyValuePair<DifficultyTier, WorldProgress> kvp2 in kvp1.Value)
			{
				// Tiers are written as integer strings, matching how LoadFromJSON reads them.
				worldJson[((int)kvp2.Key).ToString()] = kvp2.Value.ToJSON();
			}
			json[kvp1.Key] = worldJson;
		}
		return json;
	}
}
