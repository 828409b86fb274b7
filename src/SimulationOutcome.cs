using System.Text;

/// <summary>
/// Object representing the outcomes of a number of simulated runs with varying strategies.
/// </summary>
public class SimulationOutcome {

	SimulationOutcomeStep Step = new SimulationOutcomeStep();

	public SimulationOutcome() { }

	public void AddOutcome(SimulationBattleOutcome outcome) {
		Step.AddOutcome(outcome);
	}

	public void Print(StringBuilder sb) {
		sb = sb != null ? sb : new StringBuilder();
		Step.Print(sb);
	}

}
