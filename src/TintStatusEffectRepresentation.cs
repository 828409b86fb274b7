/*
 * Visual wrapper that tints a creature with one colour from construction until the effect dies or
 * is removed.
 */
using UnityEngine;

public class TintStatusEffectRepresentation : StatusEffectRepresentation
{

	private Color Color;

	private Creature Creature;

	private bool firstTick = true;
	/// <summary>
	/// Guards the untint, so the tint is removed once even if both OnDeath and OnRemove run.
	/// </summary>
	private bool isActive = true;

	public TintStatusEffectRepresentation (IStatusEffect parent, Creature creature, Color color) : base (parent)
	{
		Color = color;
		// The tint is applied to this creature, and this same creature is untinted later, whatever
		// carrier is passed then.
		Creature = creature;
		creature.Representation.AddTint (Color);
	}

	public override void OnDeath (Creature carrier)
	{
		if (isActive) {
			Creature.Representation.RemoveTint (Color);
			isActive = false;
		}
		base.OnDeath (carrier);
	}

	public override void OnRemove (Creature carrier)
	{
		if (isActive) {
			Creature.Representation.RemoveTint (Color);
			isActive = false;
		}
		base.OnRemove (carrier);
	}
}
