using System.Text;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Simulator
{
	// The most the hero level is allowed to be offset by.
	private const int MAX_HERO_OFFSET = 40;
	// The least the monster level is allowed to be offset by.
	private const int MIN_MONSTER_OFFSET = -10;
	// The number of samples to take for each strategy for a given offset.
	private const int SIMULATION_SAMPLES = 100;
	private const bool DETERMINE_DIFFICULTY = true;

	// The percent (as a fraction posed as a decimal, e.g. 0.7 for 70%) of simulations that the heroes should win.
    // Does not take into account unique strategies (e.g. simulator does not attack structure and other effects may prevent the impossible from being impossible).
	public const float DESIRED_WIN_FRACTION = 0.8f;


	// Monster level offset used when simulating the current mission.
	public static int MonsterLevelOffset;
	// Strategy for player interaction when simulating in playmode.
	public static TurnBasedSimulationStrategy PlaymodeStrategy;

	public static bool IsRunning = false;

	public static void Simulate (List<Hero> party)
	{
		Simulate (party, MissionManager.Instance.CurrentMission, MissionManager.Instance.CurrentDifficulty, MonsterLevelOffset);
	}

	public static void Simulate (List<Hero> party, Mission mission, DifficultyTier difficulty, int monsterLevelOffset)
	{
		IsRunning = true;
		float startTime = Time.realtimeSinceStartup;
		Dictionary<BattleOutcome, int> outcomesCount = new Dictionary<BattleOutcome, int> ();
		List<TurnBasedSimulationStrategy> strategies = new List<TurnBasedSimulationStrategy> (){
			new TurnBasedIdleSimulationStrategy (),
			new RandomActionSimulationStrategy ()
		};
		StringBuilder sb = new StringBuilder ();
		sb.AppendFormat ("Simulating \"{0}\" @ {1}\n", mission.GetName (), difficulty.ToString ());
        AddPartyString(sb, party);

		int heroLevelOffset = 0;
		float id;
		int bestWins;
		int strategyIndex;
		// Save game in case it was saved during the battle.
		JSONNode saveData = Player.Instance.SaveToJSON();
		do {
			heroLevelOffset++;
			GameLogic.DebugLog (sb.ToString ());
			sb = new StringBuilder ();
			sb.AppendFormat ("Simulation results with hero level offset {0} and monster level offset {1}:\n",
			              heroLevelOffset,
			              monsterLevelOffset);
			bestWins = 0;
			for (strategyIndex = 0; strategyIndex < strategies.Count; strategyIndex++) {
				int wins = 0;
                SimulationOutcome sampleSet = new SimulationOutcome();
                for (int i = 0; i < SIMULATION_SAMPLES; i++) {
					for (int j = 0; j < party.Count; j++) {
						if (party [j] != null && party [j].GetUnlockStatus () != UnlockStatus.EMPTY) {
							party [j].SetLevel (heroLevelOffset);
						}
					}
					Battle simulatingBattle = new Battle (mission, difficulty, Battle.AssembleParty (party, true), true, monsterLevelOffset, strategies [strategyIndex]);
					simulatingBattle.Start ();
                    SimulationBattleOutcome outcome = simulatingBattle.Simulate(1000 * 90);
					simulatingBattle.Stop ();
                    sampleSet.AddOutcome(outcome);
					if (outcome.BattleOutcome == BattleOutcome.DEFEAT) {
						continue;
					}
					wins++;
				}
				sb.AppendFormat ("Using strategy {0}:\n", strategies [strategyIndex].ToString ());
				sampleSet.Print (sb);
				outcomesCount.Clear ();
				if (wins > bestWins) {
					bestWins = wins;
				}
			}
			id = (float)bestWins / SIMULATION_SAMPLES;
		} while (id < DESIRED_WIN_FRACTION && monsterLevelOffset > MIN_MONSTER_OFFSET && heroLevelOffset <= MAX_HERO_OFFSET);

		GameLogic.Instance.Player = new Player ();
		Player.Instance.LoadFromJSON (saveData);

		float endTime = Time.realtimeSinceStartup;
		sb.AppendFormat ("Simulation time taken: {0:N3}s\n", endTime - startTime);
		GameLogic.DebugLog (sb.ToString ());
		GameLogic.DebugLog ("Measured difficulty: " + heroLevelOffset);
		IsRunning = false;
	}


    private static void AddPartyString(StringBuilder sb, List<Hero> party)
    {
        sb.Append("Party:\n");
        for (int i = 0; i < party.Count; ++i)
        {
            Hero h = party[i];
            if (h != null && h.GetUnlockStatus() != UnlockStatus.EMPTY)
            {
                sb.AppendFormat("  {0} LVL {1}:\n", h.GetName(), h.GetLevel());
                sb.AppendFormat("    ATK:{0:N0}  INT:{1:N0}  DEF:{2:N0}  RES:{3:N0}\n",
                                h.GetStat(Stat.ATTACK), h.GetStat(Stat.SCIENCE),
                                h.GetStat(Stat.DEFENSE), h.GetStat(Stat.RESISTANCE));
                for (int j = 0; j < 3; ++j)
                {
                    ActiveAbility a = h.GetAbility(j);
                    sb.AppendFormat("    Ability #{0}: {1}", j + 1, a != null ? a.GetName() : "<blank>\n");
                    if (a != null)
                    {
                        sb.AppendFormat(" LVL {0}  Charges: {1}\n", a.GetLevel(), a.GetCharges());
                    }
                }
            }
            else
            {
                sb.Append("  <blank>\n");
            }
        }
    }
}
