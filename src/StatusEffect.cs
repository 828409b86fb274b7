/*
 * Base for battle status effects: subclasses supply stat queries and override the tick and
 * lifecycle hooks, setting IsDead to signal expiry. The hooks here do nothing, except OnDeath,
 * which destroys an attached game object.
 */
using UnityEngine;

public abstract class StatusEffect : IStatusEffect
{
	/// <summary>
	/// Subclasses set it with |=, so once dead an effect stays dead.
	/// </summary>
	public bool IsDead { get; protected set; }

	protected GameObject Go;

	/// <summary>
	/// Set through SetUser. TurnsStatsStatusEffect reads its turn count in stat queries, so the
	/// user must be set before that effect is queried.
	/// </summary>
	protected Creature User;

	protected StatusEffectType Name;

	public void SetUser (Creature user)
	{
		User = user;
	}

	public void SetName(StatusEffectType name)
	{
		Name = name;
	}

	public StatusEffectType GetName()
	{
		return Name;
	}

	public abstract bool HasStat (Stat stat);

	public abstract float GetStat (Stat stat);

	public virtual void Tick (Creature carrier, Battle battle, int milliseconds)
	{
	}

	public virtual void VisualTick (Creature carrier, Battle battle, float seconds)
	{
	}

	public virtual void OnDeath (Creature carrier)
	{
		if (Go) {
			GameObject.Destroy (Go);
			Go = null;
		}
	}

	public virtual void OnRemove (Creature carrier)
	{
	}
}
