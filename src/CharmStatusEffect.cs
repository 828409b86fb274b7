/// <summary>
/// Charm effect that reports CHARMED as 1 while active. On the first tick with a living carrier it
/// halts the carrier and re-picks its auto-attack target. It ends once the battle clock passes an
/// absolute millisecond, and on removal or death it clears the charm, stops movement and drops the
/// attack target.
/// </summary>
public class CharmStatusEffect : StatusEffect
{
	private int MillisecondOfEnding;

	/// <summary>
	/// Cleared on removal or death, so stat queries stop reporting CHARMED even while the object is
	/// still referenced.
	/// </summary>
	private bool IsActive = true;

	private bool FirstTick = true;

	public CharmStatusEffect (int millisecondOfEnding)
	{
		this.MillisecondOfEnding = millisecondOfEnding;
	}

	public override float GetStat (Stat stat)
	{
		return stat == Stat.CHARMED && IsActive ? 1 : 0;
	}

	public override bool HasStat (Stat stat)
	{
		return IsActive && stat == Stat.CHARMED;
	}

	public override void Tick (Creature carrier, Battle battle, int milliseconds)
	{
		base.Tick (carrier, battle, milliseconds);
		// Retried on each tick until a living carrier is present, then done only once.
		if (FirstTick && carrier != null && !carrier.IsDead) {
			carrier.StopMoving ();
			carrier.UpdateAutoAttackTarget ();
			FirstTick = false;
		}
		IsDead |= battle.Milliseconds > MillisecondOfEnding;
	}

	public override void OnRemove (Creature carrier)
	{
		IsActive = false;
		carrier.StopMoving ();
		carrier.SetAutoAttackTarget (null);
		base.OnRemove (carrier);
	}

	public override void OnDeath (Creature carrier)
	{
		IsActive = false;
		carrier.StopMoving ();
		carrier.SetAutoAttackTarget (null);
		base.OnDeath (carrier);
	}
}
