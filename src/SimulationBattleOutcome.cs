using System;

/// <summary>
/// Container for outcomes specific to battle simulations
/// 
/// A battle has been won/lost and we reached a certain amount of milliseconds.
/// 
/// Every combination of won/lost and milliseconds is unique here.
/// </summary>
[Serializable]
public class SimulationBattleOutcome {

	public SimulationBattleOutcome(BattleOutcome battleOutcome, int milliseconds) {
		this.BattleOutcome = battleOutcome;
		this.Milliseconds = milliseconds;
	}

	public BattleOutcome BattleOutcome{ private set; get; }

	public int Milliseconds { private set; get; }

	public override string ToString() {
		return string.Format("Outcome: {0}, Time: {1}", BattleOutcome.ToString(), Milliseconds);
	}
}
