/// <summary>
/// Stat-less effect that expires after a millisecond duration counted down by battle ticks. A
/// duration of zero or less never expires.
/// </summary>
public class DummyStatusEffect : StatusEffect
{
	private int Duration;
	private int DurationRemaining;
	public DummyStatusEffect (int duration)
	{
		this.Duration = duration;
		this.DurationRemaining = duration;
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
		if (Duration > 0) {
			DurationRemaining -= milliseconds;
			// It dies only below zero. For example, 100 ms with 50 ms ticks dies on the third
			// tick.
			IsDead |= DurationRemaining < 0;
		}
	}
}
