/*
 * Keeps campaign state for the scene: the mission, zone, world and tier being played, per-world
 * progress, and the list of event worlds sent by the server. Progress for each world and tier is a
 * (zone, mission) frontier held in WorldProgresses. After each change, CheckZoneCompletion moves
 * the frontier into the next zone once every mission of the current zone is passed. Starting a
 * mission runs StartMission, then CanAffordBattle, SpendCostAndStartBattle and FinalStartMission,
 * paying with tokens for the arena mission and with energy otherwise. Events are fetched
 * asynchronously, and IsLoadingEvents prevents overlapping requests.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class MissionManager : MonoBehaviour {

    /// <summary>
    /// Frontiers are stored per world name and tier, and a frontier is never moved backwards.
    /// </summary>
    public WorldProgresses WorldProgresses = new WorldProgresses();

	// Current game settings
	public Mission CurrentMission;
	/// <summary>
	/// These are set together by StartMission and read when rewards are granted and analytics are
	/// sent.
	/// </summary>
	public int CurrentMissionIndex;
	public Zone CurrentZone;
	public int CurrentZoneIndex;
	public World CurrentWorld;
	public DifficultyTier CurrentDifficulty;
	/// <summary>
	/// Both are reset to null at the start of each events response. The refresh date decides when
	/// NextEventsShouldStart returns true.
	/// </summary>
	public DateTime? EventsExpiryDate;
	public DateTime? EventsRefreshDate;
	public List<string> Events = new List<string>();
	/// <summary>
	/// Cleared in OnReceivedEvents even when parsing fails, so a failed response does not block
	/// later requests.
	/// </summary>
	private bool IsLoadingEvents;

    private static MissionManager Inst = null;
    public static MissionManager Instance
    {
        get
        {
            // Unity's object check also treats a destroyed component as missing, so a new scene
            // search follows.
            if (!Inst)
            {
                Inst = FindObjectOfType(typeof(MissionManager)) as MissionManager;
            }

            return Inst;
        }
    }

	/// <summary>
	/// Sets HARD and VERY_HARD of "World" to at least zone 1, mission 0. Update only moves forward,
	/// so this acts as a floor: a frontier of (0,3) becomes (1,0), while (2,1) stays.
	/// </summary>
	public void InitFirstTime()
	{
		UpdateProgress("World", DifficultyTier.HARD, 1, 0);
		UpdateProgress("World", DifficultyTier.VERY_HARD, 1, 0);
		CheckAllZonesCompletion();
	}
	
	public void LoadFromJSON(JSONNode json)
	{
		CurrentDifficulty = (DifficultyTier) json["currentDifficulty"].AsInt;
		// Falls back to "World" when the saved key is missing or unknown.
		CurrentWorld = WorldDatabase.Instance.Get(json["currentWorld"].Value) ?? WorldDatabase.Instance.Get("World");
		this.WorldProgresses.LoadFromJSON(json["progress"].AsObject);

		// Applies the same floor after loading, so saves whose frontier is behind it are raised.
		UpdateProgress("World", DifficultyTier.HARD, 1, 0);
		UpdateProgress("World", DifficultyTier.VERY_HARD, 1, 0);
		CheckAllZonesCompletion();
	}
	
	public JSONNode SaveToJSON()
	{
		JSONNode json = new JSONClass();

		json["progress"] = this.WorldProgresses.ToJSON();
		json["currentWorld"] = CurrentWorld != null ? CurrentWorld.GetNameKey() : "World";
		json["currentDifficulty"].AsInt = (int)CurrentDifficulty;

		return json;
	}

	public WorldProgress GetProgress(string world, DifficultyTier difficulty)
	{
		return this.WorldProgresses.GetProgress(world, difficulty);
	}

	/// <summary>
	/// The frontier only advances, and CheckZoneCompletion may then move it into the next zone.
	/// </summary>
	private void UpdateProgress(string world, DifficultyTier difficulty, int newZoneIndex, int newMissionIndex)
	{
		this.WorldProgresses.GetProgress(world, difficulty).Update(newZoneIndex, newMissionIndex);
		CheckZoneCompletion(world, difficulty);
	}

	private bool CheckZoneCompletion(string world, DifficultyTier difficulty)
	{
		World worldObject = WorldDatabase.Instance.Get(world);
		WorldProgress progress = this.WorldProgresses.GetProgress(world, difficulty);
		// Moves the frontier only when it is not in the last zone and its mission index has
		// reached the zone's mission count. For example, with 3 zones where zone 0 has 4 missions,
		// (0,4) becomes (1,0). In the last zone the index stays at the count. An unknown world is
		// left unchanged, and each call advances at most one zone.
		if (worldObject != null && progress.ZoneIndex < worldObject.GetNumberOfZones() - 1
		    && progress.MissionIndex >= worldObject.GetZone(progress.ZoneIndex).GetNumberOfMissions())
		{
			GameLogic.DebugLog("Updated progress of " + world + " " + difficulty.ToString() + " to " + (progress.ZoneIndex + 1) + "," + 0);
			progress.Update(progress.ZoneIndex + 1, 0);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Runs one zone check for every saved world and tier pair, for example after loading a save.
	/// </summary>
	private void CheckAllZonesCompletion()
	{
		Dictionary<string, Dictionary<DifficultyTier, WorldProgress>> worlds = this.WorldProgresses.GetWorlds();
		foreach (KeyValuePair<string, Dictionary<DifficultyTier, WorldProgress>> worldKVP in worlds)
		{
			foreach (KeyValuePair<DifficultyTier, WorldProgress> difficultyKVP in worldKVP.Value)
			{
				CheckZoneCompletion(worldKVP.Key, difficultyKVP.Key);
			}
		}
	}

	public void StartMission(World world, int zoneIndex, int missionIndex, DifficultyTier difficulty)
	{
		CurrentWorld = world;
		CurrentZone = world.GetZone(zoneIndex);
		CurrentZoneIndex = zoneIndex;
		CurrentMissionIndex = missionIndex;
		CurrentMission = CurrentZone.GetMission(missionIndex);
		CurrentDifficulty = difficulty;

		// hack for testing (hold down (shift) when starting the mission to simulate instead)
		if (Input.GetKey(KeyCode.LeftShift))
		{
			Simulator.Simulate(GameLogic.Instance.Player.GetCurrentParty());
		}
		else
		{
			// GodMode skips only the affordability check. The cost is still requested through
			// SpendCostAndStartBattle.
			if (CanAffordBattle() || GameLogic.Instance.GodMode)
			{
				SpendCostAndStartBattle();
			}
			else if (!CurrentMission.IsArenaMission())
			{
				EnergyManager.Instance.ShowRefillDialog();
			}
			else
			{
				GenericDialogs.ShowGenericOKDialog(TextManager.GetText("NotEnoughEnergyForArenaMission"), "");
			}
		}
		// A save is scheduled in every branch, including when no battle started.
		GameLogic.Instance.ScheduleSaveGame();
	}

	/// <summary>
	/// Retries reuse the current mission and tier fields, because the failure dialog's OK calls
	/// this method again. In the arena branch the token spend takes only the callbacks. On success,
	/// the server is told of the arena battle with the id from ArenaGameState before the battle
	/// starts.
	/// </summary>
	public void SpendCostAndStartBattle()
	{
		UnityEngine.Events.UnityAction onSuccess;
		UnityEngine.Events.UnityAction onFailure;

		if (CurrentMission.IsArenaMission())
		{
			int tokensCost = CurrentMission.GetMissionDifficulty(CurrentDifficulty).GetWaveDifficulty().GetEnergy();

			onSuccess = delegate () {
				ServerCommunication.Instance.StartArenaBattle(ArenaGameState.Instance.GetArenaId(), null);
				FinalStartMission();
			};

			onFailure = delegate () {

				var retryDelegate = new UnityEngine.Events.UnityAction(SpendCostAndStartBattle);
				GenericDialogs.ShowGenericCancelOKDialog(TextManager.GetText("TokenSpendFailed"), TextManager.GetText("TokenSpendFailedOk"), "", retryDelegate);
			};

			TokenManager.Instance.UseToken(onSuccess, onFailure);
		}
		else
		{
			int energyCost = CurrentMission.GetMissionDifficulty(CurrentDifficulty).GetWaveDifficulty().GetEnergy();

			onSuccess = delegate () {
				FinalStartMission();
			};

			onFailure = delegate () {

				var retryDelegate = new UnityEngine.Events.UnityAction(SpendCostAndStartBattle);
				GenericDialogs.ShowGenericCancelOKDialog(TextManager.GetText("EnergySpendFailed"), TextManager.GetText("EnergySpendFailedOk"), "", retryDelegate);
			};

			EnergyManager.Instance.UseEnergy(energyCost, onSuccess, onFailure);
		}
	}

	public void FinalStartMission()
	{
		// After the battle the game returns to the arena screen for the arena mission, and to the
		// mission list otherwise.
		BattleLogic.Instance.SetReturnState(CurrentMission.IsArenaMission() ? GameStateEnum.ARENA : GameStateEnum.MISSIONS);
		Analytics.Instance.GenericSendEvent("Mission", "Start", CurrentMission.GetAnalyticsName(CurrentDifficulty), GetCurrentCost(), true);
		GameLogic.Instance.SetState(GameStateEnum.BATTLE);
	}

	public bool CanAffordBattle()
	{
		// Returns false if the mission, its tier block or its wave block is missing. For the arena
		// mission, the wave's energy value is compared against tokens.
		if (CurrentMission == null || CurrentMission.GetMissionDifficulty(CurrentDifficulty) == null || CurrentMission.GetMissionDifficulty(CurrentDifficulty).GetWaveDifficulty() == null)
		{
			return false;
		}

		if (CurrentMission.IsArenaMission())
		{
			int tokensCost = CurrentMission.GetMissionDifficulty(CurrentDifficulty).GetWaveDifficulty().GetEnergy();
			return TokenManager.Instance.HasEnoughTokens(tokensCost);
		}
		else
		{	
			int energyCost = CurrentMission.GetMissionDifficulty(CurrentDifficulty).GetWaveDifficulty().GetEnergy();
			return EnergyManager.Instance.HasEnoughEnergy(energyCost);
		}
	}

	public void StartBattle()
	{
		if (CurrentMission == null || CurrentMission.GetMissionDifficulty(CurrentDifficulty) == null || CurrentMission.GetMissionDifficulty(CurrentDifficulty).GetWaveDifficulty() == null)
		{
			return;
		}
	}

	/// <summary>
	/// Returns 0 when setup is incomplete. Otherwise it returns the wave's energy value, the same
	/// figure used as the arena token cost.
	/// </summary>
	public int GetCurrentCost()
	{
		if (CurrentMission == null || CurrentMission.GetMissionDifficulty(CurrentDifficulty) == null || CurrentMission.GetMissionDifficulty(CurrentDifficulty).GetWaveDifficulty() == null)
		{
			return 0;
		}

		return CurrentMission.GetMissionDifficulty(CurrentDifficulty).GetWaveDifficulty().GetEnergy();
	}

	/// <summary>
	/// Returns 0 for a null mission, an undefined tier or a tier without a wave.
	/// </summary>
	public int GetTotalEnergyCost(Mission mission, DifficultyTier difficulty)
	{
		MissionDifficulty difficultyBlock = mission != null ? mission.GetMissionDifficulty(difficulty) : null;
		int energy = 0;

		if (difficultyBlock != null && difficultyBlock.GetWaveDifficulty() != null)
		{
			energy += difficultyBlock.GetWaveDifficulty().GetEnergy();
		}
		return energy;
	}

	public void BattleWon(Battle battle)
	{
		GameLogic.Instance.ScheduleSaveGame();

	}

	/// <summary>
	/// Repeatable rewards are drawn on every clear. First-clear rewards depend on
	/// HasCompletedMission being checked before the frontier advances; reversing the order would
	/// never grant them. For example, with frontier (1,2), finishing zone 1 mission 2 grants first
	/// rewards, then the frontier moves to (1,3). This method needs CurrentMission, CurrentWorld
	/// and the tier block to be set.
	/// </summary>
	public List<LootItem> FinishDungeonAndGrantRewards()
	{
		MissionDifficulty mDifficulty = CurrentMission.GetMissionDifficulty(CurrentDifficulty);
		List<LootItem> result = new List<LootItem>();

		if (mDifficulty.GetRepeatableRewards() != null)
		{
			result.AddRange(mDifficulty.GetRepeatableRewards().DrawAndCollect());
		}
		if (!Instance.HasCompletedMission(CurrentWorld.GetNameKey(), CurrentZoneIndex, CurrentMissionIndex, CurrentDifficulty))
		{
			if (mDifficulty.GetRewards() != null)
			{
				result.AddRange(mDifficulty.GetRewards().DrawAndCollect());
			}
		}

		WorldProgress progress = GetProgress(CurrentWorld.GetNameKey(), CurrentDifficulty);
		progress.Update(CurrentZoneIndex, CurrentMissionIndex + 1);
		// The frontier was already moved above, so this call mainly runs the zone completion
		// check.
		Instance.UpdateProgress(CurrentWorld.GetNameKey(), CurrentDifficulty, CurrentZoneIndex, CurrentMissionIndex);
		GameLogic.Instance.ScheduleSaveGame();

		Analytics.Instance.GenericSendEvent("Mission", "Complete", CurrentMission.GetAnalyticsName(CurrentDifficulty), 1, true);

		return result;
	}

	/// <summary>
	/// Clearing CurrentMission makes IsInMission return false.
	/// </summary>
	public void FleeDungeon(int failReason)
	{
		Analytics.Instance.GenericSendEvent("Mission", "Failed", CurrentMission.GetAnalyticsName(CurrentDifficulty), failReason, true);
		CurrentMission = null;
		GameLogic.Instance.ScheduleSaveGame();
	}

	public bool IsInMission()
	{
		return CurrentMission != null;
	}

	public bool HasCompletedMission(string world, int zoneIndex, int missionIndex, DifficultyTier difficulty)
	{
		WorldProgress progress = GetProgress(world, difficulty);
		// A mission is completed when the frontier lies beyond it. With frontier (1,3), mission
		// (1,2) and (0,9) are completed, while (1,3) is not.
		return progress.ZoneIndex > zoneIndex || (progress.ZoneIndex == zoneIndex && progress.MissionIndex > missionIndex);
	}

	public bool HasUnlockedMission(string world, int zoneIndex, int missionIndex, DifficultyTier difficulty)
	{
		WorldProgress progress = GetProgress(world, difficulty);
		// Unlocked includes the frontier mission itself. HARD also requires the same mission
		// completed on NORMAL, and VERY_HARD requires it completed on HARD. Other tiers add no
		// condition.
		bool result = progress.ZoneIndex > zoneIndex || (progress.ZoneIndex == zoneIndex && progress.MissionIndex >= missionIndex);
		if(difficulty == DifficultyTier.VERY_HARD)
		{
			result &= HasCompletedMission(world, zoneIndex, missionIndex, DifficultyTier.HARD);
		}
		else if(difficulty == DifficultyTier.HARD)
		{
			result &= HasCompletedMission(world, zoneIndex, missionIndex, DifficultyTier.NORMAL);
		}
		return result;
	}

	public void RetrieveEventsIfNecessary()
	{
		if (NextEventsShouldStart())
		{
			RetrieveEvents();
		}
	}

	public bool NextEventsShouldStart()
	{
		// Returns true when no refresh date is known, for example on first run or after an empty
		// or failed response, or when server time has passed it.
		return !EventsRefreshDate.HasValue || GameLogic.Instance.GetTimeOnServer() > EventsRefreshDate.Value;
	}

	public void RetrieveEvents()
	{
		if (IsLoadingEvents)
		{
			return;
		}

		IsLoadingEvents = true;
		ServerCommunication.Instance.LoadEvents(OnReceivedEvents);
	}

	public void OnReceivedEvents(WWW w, int handle)
	{
		try
		{
			// Reset first, so an error, empty text or failed parse leaves no events and no dates.
			EventsExpiryDate = null;
			EventsRefreshDate = null;
			Events.Clear();

			if (w.error == null && w.text != string.Empty)
			{
				JSONClass json = JSON.Parse(w.text).AsObject;

				if (json["expiryDate"] != null)
				{
					// The value is parsed as seconds with long.Parse. A non-numeric value throws
					// into the empty catch, so later fields stay unset.
					EventsExpiryDate = Extensions.FromUnixTime(long.Parse((string)json["expiryDate"]));
					if (json["refreshDate"] != null)
					{
						EventsRefreshDate = Extensions.FromUnixTime(long.Parse((string)json["refreshDate"]));
					}


					// Events are read only inside the expiryDate block, so a response without an
					// expiry date gives an empty list.
					if (json["events"] != null)
					{
						JSONArray events = json["events"].AsArray;
						for (int i = 0; i < events.Count; i++)
						{
							Events.Add(events[i].Value);
						}
					}
				}
			}
		}
		catch
		{
		}
		IsLoadingEvents = false;

		// Called after every response, whether it succeeded or not.
		MissionsGameState.Instance.OnReceivedEvents();
	}

	public bool IsEventActive(string worldName)
	{
		// Matches the world name exactly against the received event names.
		return Events != null && Events.Contains(worldName);
	}
}
