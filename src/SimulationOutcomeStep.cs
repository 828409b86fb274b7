/*
 * Tallies simulated battle outcomes. AddOutcome counts each outcome kind and sums durations for
 * victories only. Print then writes one line per outcome kind and the mean victory time.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Object representing the outcomes of a number of simulated runs with
/// varying strategies.
/// </summary>
public class SimulationOutcomeStep {

	int numberOfResults;

	int totalTimeTaken;

	Dictionary<BattleOutcome, int> outcomeCounts = new Dictionary<BattleOutcome, int>();

	public SimulationOutcomeStep() { }

	public void AddOutcome(SimulationBattleOutcome outcome) {
		int count;

		if (!outcomeCounts.TryGetValue(outcome.BattleOutcome, out count)) {
			count = 0;
		}

		outcomeCounts[outcome.BattleOutcome] = count + 1;
		// Other outcomes are counted but left out of the average, so wins of 1000 and 3000 ms
		// print an average of 2000 ms.
		if (outcome.BattleOutcome == BattleOutcome.VICTORY) {
			numberOfResults++;
			totalTimeTaken += outcome.Milliseconds;
		}
	}

	public void Print(StringBuilder sb) {
		sb = sb != null ? sb : new StringBuilder();
		foreach (KeyValuePair<BattleOutcome, int> entry in outcomeCounts) {
			sb.AppendFormat("    {0}: {1}\n", entry.Key.ToString(), entry.Value);
		}
		if (numberOfResults > 0) {
			sb.AppendFormat("Average duration of won game: {0:N0}ms\n", ((float) totalTimeTaken / (float)numberOfResults));
		}
	}
}
