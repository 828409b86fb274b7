/// <summary>
/// Status effect contract: stat values, logic ticks in milliseconds, visual ticks in seconds, and
/// death and removal hooks.
/// </summary>
public interface IStatusEffect
{
	bool IsDead { get; }
	bool HasStat(Stat stat);
	float GetStat(Stat stat);
	void OnDeath(Creature carrier);
	void OnRemove(Creature carrier);
	void Tick(Creature carrier, Battle battle, int milliseconds);
	void VisualTick(Creature carrier, Battle battle, float seconds);
	void SetUser(Creature user);
	StatusEffectType GetName();
}
