/// <summary>
/// Strategy that doesn't do anything
/// </summary>
public class IdleSimulationStrategy : SimulationStrategy {
	
	public IdleSimulationStrategy() { }

	public override void Tick(Battle battle) {
		// Deliberately do nothing
	}

	public override void Reset() { }
}
