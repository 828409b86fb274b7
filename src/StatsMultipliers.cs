/// <summary>
/// Holds four attack multipliers, fixed at construction and read-only afterwards. Only attackRate
/// is required, and the other three default to 1.
/// </summary>
public class StatsMultipliers {
	public StatsMultipliers(float attackRate, float attackWeight = 1.0f, float physicalAttackMultiplier = 1.0f, float scienceAttackMultiplier = 1.0f) {
		AttackRate = attackRate;
		AttackWeight = attackWeight;
		PhysicalAttackMultiplier = physicalAttackMultiplier;
		ScienceAttackMultiplier = scienceAttackMultiplier;
	}

	public float AttackRate { get; private set;}
	public float AttackWeight { get; private set;}
	public float PhysicalAttackMultiplier { get; private set;}
	public float ScienceAttackMultiplier { get; private set;}
}
