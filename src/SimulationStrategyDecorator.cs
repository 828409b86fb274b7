/// <summary>
/// Decorator for a set strategy
/// </summary>
public abstract class SimulationStrategyDecorator : SimulationStrategy {

	/// <summary>
	/// Tick, Reset and ToString forward to this wrapped strategy, and subclasses call base to keep
	/// the chain going.
	/// </summary>
	private SimulationStrategy Parent;
	
	public SimulationStrategyDecorator(SimulationStrategy parent) {
		this.Parent = parent;
	}
	
	public override void Tick(Battle battle) {
		Parent.Tick(battle);
	}
	
	public override void Reset() {
		Parent.Reset();
	}
	
	public override string ToString() {
		return Parent.ToString();
	}
}
