/// <summary>
/// Stat-less effect that kills its carrier once its millisecond lifetime runs out, dealing damage
/// equal to the carrier's max hitpoints and then calling Die.
/// </summary>
public class TimedLifeStatusEffect : StatusEffect
{
	private int TimeRemaining;
	public TimedLifeStatusEffect (int lifeTimeInMs)
	{
		this.TimeRemaining = lifeTimeInMs;
	}

	public override float GetStat (Stat stat)
	{
		return 0;
	}

	public override bool HasStat (Stat stat)
	{
		return false;
	}

	public override void Tick (Creature carrier, Battle battle, int milliseconds)
	{
		base.Tick (carrier, battle, milliseconds);
		TimeRemaining -= milliseconds;
		if (TimeRemaining <= 0) {
			carrier.TakeDamage (carrier.GetMaxHitpoints ());
			carrier.Die ();
		}
	}
}
