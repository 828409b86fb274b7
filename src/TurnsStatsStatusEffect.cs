/// <summary>
/// Effect that exposes a stat set until its user's turn count passes a last turn, and dies once its
/// carrier's turn count passes it. Stat queries read the user set through SetUser, so SetUser must
/// come first. Removal stops movement when movement speed stats were included.
/// </summary>
public class TurnsStatsStatusEffect : StatusEffect
{
	private Stats Stats;
	private int LastTurnOfEffect;
	public TurnsStatsStatusEffect (Stats stats, int lastTurnOfEffect)
	{
		this.Stats = stats;
		this.LastTurnOfEffect = lastTurnOfEffect;
	}

	public override float GetStat (Stat stat)
	{
		if (User.Turn > LastTurnOfEffect) {
			return 0;
		}
		return Stats.Get (stat);
	}

	public override bool HasStat (Stat stat)
	{
		if (User.Turn > LastTurnOfEffect) {
			return false;
		}
		return Stats.Has (stat);
	}

	public override void Tick (Creature carrier, Battle battle, int milliseconds)
	{
		base.Tick (carrier, battle, milliseconds);
		IsDead |= carrier.Turn > LastTurnOfEffect;
	}

	public override void OnRemove (Creature carrier)
	{
		base.OnRemove (carrier);
		if (Stats.Has (Stat.MOVEMENT_SPEED) || Stats.Has (Stat.MOVEMENT_SPEED_MULTIPLIER)) {
			carrier.StopMoving ();
		}
	}
}
