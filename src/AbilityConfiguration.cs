/// <summary>
/// Plain container of per-level ability tuning values: two damage multipliers, two turn counts, a
/// duration and a stat change. Every constructor argument defaults to zero, so a parameterless
/// instance is all zeros.
/// </summary>
public class AbilityConfiguration {
    public float DamageMultiplier;
    public float DamageMultiplier2;
    public int Turns = 0;
    public int Turns2 = 0;
    public int Duration = 0;
    public float StatChange = 0;
    
	public AbilityConfiguration(float damageMultiplier = 0, float damageMultiplier2 = 0, int turns = 0, int turns2 = 0, int duration = 0, float statChange = 0) {
        DamageMultiplier = damageMultiplier;
        DamageMultiplier2 = damageMultiplier2;
        Turns = turns;
        Turns2 = turns2;
        Duration = duration;
        StatChange = statChange;
    }
}
