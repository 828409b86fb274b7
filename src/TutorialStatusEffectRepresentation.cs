/*
 * Visual wrapper that spawns a prefab, keeps it at the carrier's head on each frame, and destroys
 * it on death or removal. Blink, when called repeatedly, pulses the marker's colour.
 */
using UnityEngine;

public class TutorialStatusEffectRepresentation : StatusEffectRepresentation
{
	protected GameObject Go;

	public TutorialStatusEffectRepresentation (IStatusEffect parent, string prefabName) : base (parent)
	{
		Go = ResourceManager.Instance.SpawnResource (prefabName);
	}

	public override void Tick (Creature carrier, Battle battle, int milliseconds)
	{
		base.Tick (carrier, battle, milliseconds);
	}

	public override void VisualTick (Creature carrier, Battle battle, float seconds)
	{
		if (Go) {
			Go.transform.position = carrier.Representation.GetPosition (BodyPoint.HEAD);
		}
		// Unlike SimpleStatusEffectRepresentation, this one also forwards VisualTick to the
		// wrapped effect.
		base.VisualTick (carrier, battle, seconds);
	}

	public override void OnDeath (Creature carrier)
	{
		if (Go) {
			GameObject.Destroy (Go);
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

	public void Blink()
	{
		if (Go) {
			// PingPong over real time with length 0.5 moves the lerp factor 0 to 0.5 and back once
			// per second, so the colour swings between red and a half blend toward black. It tints
			// the first child renderer's material.
			Go.GetComponentInChildren<Renderer> ().material.color = Color.Lerp (Color.red, Color.black, Mathf.PingPong (Time.realtimeSinceStartup, .5f));
		}
	}
}
