/*
 * Describes a playable mission: a name key used for text and analytics, its zone, a scenery scene,
 * and one MissionDifficulty block per difficulty tier. Each block supplies the wave, loot, energy
 * cost and monster level offset. Saved progress lives on the shared mission object from
 * MissionDatabase. FromJSON looks the mission up by name key and routes each progress entry to the
 * block of its tier, while ToJSON writes back only tiers that have completions. A hash of the
 * signed data is taken at construction and checked again before saving.
 */
using System.Collections.Generic;
using System.Text;
using SimpleJSON;

public class Mission : IRequiresAssetBundles, ISerializable, ISignable
{
	/// <summary>
	/// Set once in the constructor. ToJSON recomputes it and compares before writing any data.
	/// </summary>
	private string Hash;
	private string NameKey;
	private Zone Zone;
	private string ScenerySceneName;
	private Dictionary<DifficultyTier, MissionDifficulty> Difficulties;

	public Mission(string nameKey, Zone zone, Dictionary<DifficultyTier, MissionDifficulty> difficulties, string scenerySceneName, string musicName = null)
	{
		this.NameKey = nameKey;
		this.Zone = zone;
		this.Difficulties = difficulties;
		this.ScenerySceneName = scenerySceneName;
		this.MusicName = musicName;
		this.Hash = CalculateHash();
	}

	public string MusicName { get; private set; }
	
	public static Mission FromJSON(JSONNode json)
	{
		// Returns the database's instance rather than a new object, so loading progress changes
		// the mission everyone shares.
		Mission mission = MissionDatabase.Instance.Get(json["nameKey"]);

		if (json["progress"] != null)
		{
			JSONArray array = json["progress"].AsArray;
			int i = 0;
			foreach (JSONNode node in array)
			{
				// The tier is stored as its integer value. Entries for tiers this mission does not
				// define are ignored.
				DifficultyTier difficulty = (DifficultyTier)node["difficulty"].AsInt;

				MissionDifficulty difficultyBlock;
				if (mission.GetDifficulties().TryGetValue(difficulty, out difficultyBlock))
				{
					difficultyBlock.FromJSON(node);
				}
				++i;
			}
		}
		
		return mission;
	}

	public JSONNode ToJSON()
	{
		// Throws InvalidHashException when the recomputed hash differs. Since only NameKey feeds
		// the hash, changes to other fields do not affect this check.
		if (this.Hash != CalculateHash())
		{
			throw new InvalidHashException();
		}
		
		JSONNode json = new JSONClass();

		json["nameKey"] = NameKey;
		
		JSONArray progress = new JSONArray();
		foreach (KeyValuePair<DifficultyTier, MissionDifficulty> kvp in Difficulties)
		{
			// Tiers whose GetCompleted() is 0 are left out. On load those blocks are simply not
			// touched.
			if (kvp.Value.GetCompleted() > 0)
			{
				JSONNode node = kvp.Value.ToJSON();
				// The tier is written into the block's own node so that FromJSON can route the
				// entry back to the same block.
				node["difficulty"].AsInt = (int)kvp.Key;
				progress.Add(node);
			}
		}
		json["progress"] = progress;
		
		return json;
	}

	public string GetName()
	{
		return TextManager.GetText(NameKey);
	}

	public string GetDescription()
	{
		// The description key is the name key with "Description" appended, so "X" becomes
		// "XDescription".
		return TextManager.GetText(NameKey + "Description");
	}

	public string GetAnalyticsName(DifficultyTier difficulty)
	{
		// Joins the key with the enum member name, so key "X" at HARD gives "XHARD".
		return NameKey + difficulty.ToString();
	}

	public string GetNameKey()
	{
		return NameKey;
	}

	public string GetScenerySceneName()
	{
		return ScenerySceneName;
	}

	public Zone GetZone()
	{
		return Zone;
	}

	/// <summary>
	/// Replaces the whole dictionary, including the blocks that FromJSON fills.
	/// </summary>
	public void SetMissionProgress(Dictionary<DifficultyTier, MissionDifficulty> difficulties)
	{
		Difficulties = difficulties;
	}

	public Dictionary<DifficultyTier, MissionDifficulty> GetDifficulties()
	{
		return Difficulties;
	}

	public int GetDisplayedDifficulty(DifficultyTier difficulty)
	{
		MissionDifficulty mission;
		if (Difficulties.TryGetValue(difficulty, out mission))
		{
			return mission.GetDisplayedDifficulty();
		}
		return 0;
	}

	public MissionDifficulty GetMissionDifficulty(DifficultyTier difficulty)
	{
		MissionDifficulty waveDifficulty;
		Difficulties.TryGetValue(difficulty, out waveDifficulty);
		// Leaves null when the tier is not defined.
		return waveDifficulty;
	}

	public Wave GetWave(DifficultyTier difficulty)
	{
		WaveDifficulty waveDifficulty = GetWaveDifficulty(difficulty);
		if (waveDifficulty != null)
		{
			return WaveDatabase.GetWave(waveDifficulty.GetWaveId());
		}
		// Falls back to the same -1 id that GetWaveId returns when no wave is defined.
		return WaveDatabase.GetWave(-1);
	}

	/// <summary>
	/// Returns an empty list when the tier has no wave block or the wave has no loot table.
	/// </summary>
	public List<LootItem> GetDroppedLoot(DifficultyTier difficulty)
	{
		List<LootItem> result = new List<LootItem>();

		WaveDifficulty wave = GetWaveDifficulty(difficulty);
		if (wave != null)
		{
			LootTable loot = wave.GetLoot();
			if (loot != null)
			{
				result = loot.Draw();
			}
		}

		return result;
	}

	public WaveDifficulty GetWaveDifficulty(DifficultyTier difficulty)
	{
		MissionDifficulty missionDiff;
		if (Difficulties.TryGetValue(difficulty, out missionDiff))
		{
			return missionDiff.GetWaveDifficulty();
		}
		return null;
	}

	public int GetWaveId(DifficultyTier difficulty)
	{
		WaveDifficulty wave = GetWaveDifficulty(difficulty);
		if (wave != null)
		{
			return wave.GetWaveId();
		}
		return -1;
	}

	public int GetMonsterLevelOffset(DifficultyTier difficulty)
	{
		MissionDifficulty waveDifficulty;
		if (Difficulties.TryGetValue(difficulty, out waveDifficulty))
		{
			return waveDifficulty.GetMonsterLevelOffset();
		}
		return 0;
	}

	public string CalculateHash()
	{
		return SaveGameManager.HashString(GetDataToHash().ToString());
	}

	/// <summary>
	/// Only NameKey goes into the hash input. When a builder is given, the key is appended to it
	/// and the same builder is returned.
	/// </summary>
	public StringBuilder GetDataToHash(StringBuilder sb = null)
	{
		sb = sb ?? new StringBuilder();
		sb.Append(NameKey);
		return sb;
	}

	/// <summary>
	/// Requests the scenery scene plus every difficulty block's own bundles.
	/// </summary>
	public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
	{
		requiredAssetBundles.AddAsset(ScenerySceneName);
		foreach (KeyValuePair<DifficultyTier, MissionDifficulty> kvp in Difficulties)
		{
			requiredAssetBundles.AddRequiredAssetBundles(kvp.Value);
		}
	}

	public bool IsArenaMission()
	{
		// The arena mission is recognised only by this exact name key. MissionManager branches on
		// it to charge tokens instead of energy and to choose the return state.
		return NameKey == "ArenaMission";
	}

}
