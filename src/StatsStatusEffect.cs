/// <summary>
/// Time-limited effect that exposes a fixed stat set while alive and dies once its millisecond
/// lifetime reaches zero. On removal it stops the carrier's movement if it carried a movement speed
/// stat.
/// </summary>
public class StatsStatusEffect : StatusEffect
{
	private Stats Stats;
	private int LifeTimeInMs;
	public StatsStatusEffect (Stats stats, int lifeTimeInMs)
	{
		this.Stats = stats;
		this.LifeTimeInMs = lifeTimeInMs;
	}

	public override float GetStat (Stat stat)
	{
		return Stats.Get (stat);
	}

	public override bool HasStat (Stat stat)
	{
		return Stats.Has (stat);
	}

	public override void Tick (Creature carrier, Battle battle, int milliseconds)
	{
		LifeTimeInMs -= milliseconds;
		base.Tick (carrier, battle, milliseconds);
		// The lifetime is reduced before this check, so 100 ms with 50 ms ticks dies on the second
		// tick.
		IsDead |= LifeTimeInMs <= 0;
	}

	public override void OnRemove (Creature carrier)
	{
		base.OnRemove (carrier);
		if (Stats.Has (Stat.MOVEMENT_SPEED) || Stats.Has (Stat.MOVEMENT_SPEED_MULTIPLIER)) {
			carrier.StopMoving ();
		}
	}
}
