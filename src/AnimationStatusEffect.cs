/// <summary>
/// Status effect with no stats that expires after a duration in seconds, counted down by visual
/// ticks instead of battle ticks.
/// </summary>
public class AnimationStatusEffect : StatusEffect
{
	private float Duration;
	private float DurationRemaining;
	public AnimationStatusEffect (float durationInSeconds)
	{
		this.Duration = durationInSeconds;
		this.DurationRemaining = durationInSeconds;
	}

	public override float GetStat (Stat stat)
	{
		return 0;
	}

	public override bool HasStat (Stat stat)
	{
		return false;
	}

	public override void VisualTick (Creature carrier, Battle battle, float seconds)
	{
		// A duration of zero or less never counts down, so the effect does not expire here.
		if (Duration > 0) {
			DurationRemaining -= seconds;
			// It expires only below zero. For example, 1.0 s with 0.5 s ticks goes 0.5, 0.0, then
			// -0.5, so it dies on the third tick.
			IsDead |= DurationRemaining < 0;
		}
	}
}
