/*
 * Visual wrapper that keeps a game object at a body point of the carrier and leaves effect logic
 * to the wrapped effect. The object is parented under the battle holder on creation. It is
 * destroyed on death or removal before the wrapped effect's handler runs.
 */
using UnityEngine;

public class SimpleStatusEffectRepresentation : StatusEffectRepresentation
{

	protected GameObject Go;
	protected BodyPoint BodyPoint;

	public SimpleStatusEffectRepresentation (IStatusEffect parent, GameObject go, BodyPoint bodyPoint = BodyPoint.NONE) : base (parent)
	{
		Go = go;
		// Unity's object-to-bool check skips a missing or destroyed object, so a failed spawn
		// leaves only the wrapped effect.
		if (Go) {
			Go.transform.SetParent (BattleLogic.Instance.Holder);
		}
		BodyPoint = bodyPoint;
	}

	public SimpleStatusEffectRepresentation (IStatusEffect parent, string prefabName, BodyPoint bodyPoint = BodyPoint.NONE) : this (parent, ResourceManager.Instance.SpawnResource (prefabName), bodyPoint)
	{
	}

	public override void Tick (Creature carrier, Battle battle, int milliseconds)
	{
		base.Tick (carrier, battle, milliseconds);
	}

	public override void VisualTick (Creature carrier, Battle battle, float seconds)
	{
		if (Go) {
			// The object follows the chosen body point of the carrier on every visual frame.
			Go.transform.position = carrier.Representation.GetPosition (BodyPoint);
		}
	}

	public override void OnDeath (Creature carrier)
	{
		if (Go) {
			GameObject.Destroy (Go);
			// Set to null so a later death or removal does not destroy it again.
			Go = null;
		}
		base.OnDeath (carrier);
	}

	public override void OnRemove (Creature carrier)
	{
		if (Go) {
			GameObject.Destroy (Go);
			Go = null;
		}
		base.OnRemove (carrier);
	}
}
