/*
 * Holds arena events parsed from server JSON and keeps them by id. Each Arena has fixed
 * descriptive fields plus three optional parts: rewards, this player's record and the instance's
 * player list. ArenaManager fetches the current arenas, builds each one with Arena.FromJSON and
 * hands it to AddArena. If the id is already known, AddArena merges the new data into the stored
 * object with Update, so references handed out earlier stay current. GetArenas returns the stored
 * arenas that have not expired by server time. Collect turns rewards into loot at most once per
 * player record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

public class Arena
{
	public Arena(int id, string name, int difficulty, string environment, string icon, string[] robots, DateTime starts, DateTime rewardPhaseStart, DateTime expiration)
	{
		Id = id;
		Name = name;
		Difficulty = difficulty;
		Environment = environment;
		Icon = icon;
		Robots = robots;
		Starts = starts;
		RewardPhaseStart = rewardPhaseStart;
		Expiration = expiration;
	}

	public int Id { get; private set; }
	public string Name { get; private set; }
	public int Difficulty { get; private set; }
	public string Environment { get; private set; }
	public string Icon { get; private set; }
	public string[] Robots { get; private set; }
	public DateTime Starts { get; private set; }
	public DateTime RewardPhaseStart { get; private set; }
	public DateTime Expiration { get; private set; }
	/// <summary>
	/// These three stay null when the JSON lacks their section, and only FromJSON or Update sets
	/// them, so callers must check for null.
	/// </summary>
	public ArenaPlayer ThisPlayer { get; private set; }
	public List<ArenaPlayer> AllPlayers { get; private set; }
	public ArenaRewards Rewards { get; private set; }

	/// <summary>
	/// Returns null for null input. Missing numeric fields read as 0 through AsInt, and missing
	/// text fields read as SimpleJSON's empty value.
	/// </summary>
	public static Arena FromJSON(JSONClass json)
	{
		if (json == null)
			return null;

		var id = json["id"].AsInt;
		var name = json["name"].Value;
		var difficulty = json["difficulty"].AsInt;
		var environment = json["environment"].Value;
		var icon = json["icon"].Value;
		string[] robots = null;
		// When the key is absent, robots stays null rather than becoming an empty array.
		if (json["robots"] != null)
		{
			var robotsArray = json["robots"].AsArray;
			robots = new string[robotsArray.Count];
			for (int i = 0; i < robots.Length; ++i)
			{
				robots[i] = robotsArray[i];
			}
		}
		// Times arrive as integer seconds read with AsInt before conversion.
		var starts = Extensions.FromUnixTime(json["starts"].AsInt);
		var rewardPhaseStart = Extensions.FromUnixTime(json["reward_phase_start"].AsInt);
		var expiration = Extensions.FromUnixTime(json["expiration"].AsInt);

		var result = new Arena(id, name, difficulty, environment, icon, robots, starts, rewardPhaseStart, expiration);

		if (json["rewards"] != null)
		{
			result.Rewards = ArenaRewards.FromJSON(json["rewards"].AsObject);
		}

		if (json["player"] != null)
		{
			result.SetPlayer(ArenaPlayer.FromJSON(json["player"].AsObject));
		}

		// Both the instance object and its players list must be present, otherwise AllPlayers
		// stays null.
		if (json["instance"] != null && json["instance"]["players"] != null)
		{
			var playersArray = json["instance"]["players"].AsArray;
			var players = new List<ArenaPlayer>();
			for (int i = 0; i < playersArray.Count; ++i)
			{
				players.Add(ArenaPlayer.FromJSON(playersArray[i].AsObject));
			}
			result.SetAllPlayers(players);
		}

		return result;
	}

	/// <summary>
	/// Merges a newer fetch into this object. Only the three optional parts are taken, and only
	/// when the new arena has them, so a partial payload keeps earlier data. For example, if the
	/// first fetch had players and the second omits the instance, AllPlayers is kept. Name, times,
	/// robots and the other fields keep their first values.
	/// </summary>
	public void Update(Arena newArena)
	{
		Rewards = newArena.Rewards ?? Rewards;
		AllPlayers = newArena.AllPlayers ?? AllPlayers;
		ThisPlayer = newArena.ThisPlayer ?? ThisPlayer;
	}

	void SetPlayer(ArenaPlayer player)
	{
		ThisPlayer = player;
	}

	void SetAllPlayers(List<ArenaPlayer> players)
	{
		AllPlayers = players;
	}

	/// <summary>
	/// Returns an empty list, never null, when there is no player record, rewards were already
	/// collected, or there are no rewards. The record is flagged as collected before rewards are
	/// drawn, so a second call returns empty. The rank and the player's points select the loot, and
	/// Collect is called on each item.
	/// </summary>
	public List<LootItem> Collect(int rank)
	{
		if (ThisPlayer != null && !ThisPlayer.RewardsCollected && Rewards != null)
		{
			ThisPlayer.SetRewardsCollected();

			var result = Rewards.GetTotalRewards(rank, ThisPlayer.Points);
			foreach (var loot in result)
			{
				loot.Collect();
			}
			return result;
		}

		return new List<LootItem>();
	}

}

public class ArenaManager
{
	/// <summary>
	/// Entries are never removed. Expired arenas are filtered out only in GetArenas.
	/// </summary>
	Dictionary<int, Arena> IdToArena = new Dictionary<int, Arena>();

	public static ArenaManager Instance { get { return GameLogic.Instance.ArenaManager; } }

	/// <summary>
	/// Asynchronous. On a request error nothing is parsed and onSuccess is not called.
	/// </summary>
	public void FetchArenas(UnityEngine.Events.UnityAction onSuccess = null)
	{
		ServerCommunication.Instance.GetCurrentArenas(delegate (WWW www, int handle) {
			if (www.error == null)
			{
				JSONClass json = JSON.Parse(www.text).AsObject;
				if (json["arenas"] != null)
				{
					JSONArray arenas = json["arenas"].AsArray;
					for (int i = 0; i < arenas.Count; i++)
					{
						AddArena(Arena.FromJSON(arenas[i].AsObject));
					}
				}
				if (onSuccess != null)
				{
					onSuccess();
				}
			}
		});
	}

	public Arena GetArena(int id)
	{
		Arena outArena;
		if (IdToArena.TryGetValue(id, out outArena))
		{
			return outArena;
		}
		return null;
	}

	/// <summary>
	/// Returns the stored instance. For a known id this is the older object updated in place, not
	/// the argument.
	/// </summary>
	public Arena AddArena(Arena arena)
	{
		Arena outArena;

		if (IdToArena.TryGetValue(arena.Id, out outArena))
		{
			outArena.Update(arena);
			return outArena;
		}

		IdToArena[arena.Id] = arena;
		return arena;
	}

	public List<Arena> GetArenas()
	{
		var now = GameLogic.Instance.GetTimeOnServer();
		// Sorts by id ascending, then keeps only arenas whose Expiration lies strictly after the
		// current server time.
		return IdToArena.Values.OrderBy(x => x.Id).Where(x => x.Expiration > now).ToList();
	}
}
