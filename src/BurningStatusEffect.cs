/// <summary>
/// Damage-over-time effect: each battle tick damages a living carrier in proportion to the tick
/// length, until the battle clock passes an absolute end millisecond.
/// </summary>
public class BurningStatusEffect : StatusEffect
{
	private int MillisecondOfEnding;
	private float DamagePerSecond;
	public BurningStatusEffect (float damagePerSecond, int millisecondOfEnding)
	{
		this.DamagePerSecond = damagePerSecond;
		this.MillisecondOfEnding = millisecondOfEnding;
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
		if (carrier != null && !carrier.IsDead) {
			// Damage scales with the tick length. For example, 20 per second over a 50 ms tick
			// deals 1.0.
			carrier.TakeDamage (DamagePerSecond * milliseconds / 1000f);
		}
		// The end is a battle timestamp, not a duration, so the tick that passes it still deals
		// its damage.
		IsDead |= battle.Milliseconds > MillisecondOfEnding;
	}
}
