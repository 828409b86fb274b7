/// <summary>
/// Decorator that forwards each status-effect call to a wrapped effect, so subclasses can add
/// visuals by overriding a member and calling the base to keep the forwarding. IsDead is read from
/// the wrapped effect, so the wrapper expires exactly when the effect does, and the name and user
/// also belong to the wrapped effect.
/// </summary>
public abstract class StatusEffectRepresentation : IStatusEffect
{
	protected IStatusEffect StatusEffect;

	public StatusEffectRepresentation (IStatusEffect parent)
	{
		this.StatusEffect = parent;
	}

	public bool IsDead {
		get {
			return StatusEffect.IsDead;
		}
	}

	public virtual bool HasStat (Stat stat)
	{
		return StatusEffect.HasStat (stat);
	}

	public virtual float GetStat (Stat stat)
	{
		return StatusEffect.GetStat (stat);
	}

	public virtual void OnDeath (Creature carrier)
	{
		StatusEffect.OnDeath (carrier);
	}

	public virtual void OnRemove (Creature carrier)
	{
		StatusEffect.OnRemove (carrier);
	}

	public virtual void Tick (Creature carrier, Battle battle, int milliseconds)
	{
		StatusEffect.Tick (carrier, battle, milliseconds);
	}

	public virtual void VisualTick (Creature carrier, Battle battle, float seconds)
	{
		StatusEffect.VisualTick (carrier, battle, seconds);
	}

	public virtual void SetUser (Creature user)
	{
		StatusEffect.SetUser (user);
	}

	public virtual StatusEffectType GetName()
	{
		return StatusEffect.GetName();
	}
}
