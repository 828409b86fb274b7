using UnityEngine;

/// <summary>
/// This class encapsulates a strategy to use for simulation of battles.
/// 
/// It sets the target of auto attacks and chooses ability targets.
/// </summary>
public abstract class SimulationStrategy {

	public abstract void Tick(Battle battle);
	
	public abstract void Reset();

}
