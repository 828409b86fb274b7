/*
 * Animates a spent ability resource leaving slot Index of the resource bar: the icon rises 50
 * units and then gets a fade-out component. All the work happens in OnInstantiate, which hands the
 * GameObject to the animation and marks this battle object dead at once.
 */
using UnityEngine;

public class AbilityResourceSpend : BattleObject {
	private AbilityResource ResourceType;
	private Battle Battle;
	private int Index;
	private bool Collected = false;

	public AbilityResourceSpend(Battle battle, AbilityResource resourceType, int index) {
		Battle = battle;
		ResourceType = resourceType;
		Index = index;
	}

	public override void OnInstantiate(GameObject go) {
		Go = go;

		// Calculate where it should go to (based on the resource bar)
		RectTransform resourceBar = UIManager.Instance.Find("BattleInterface/ResourceBar/ResourcesHolder").GetComponent<RectTransform>();
		Vector3 resourceBar_min = resourceBar.TransformPoint(new Vector3(resourceBar.rect.xMin, resourceBar.rect.center.y, 0));
		Vector3 resourceBar_max = resourceBar.TransformPoint(new Vector3(resourceBar.rect.xMax, resourceBar.rect.center.y, 0));

		// Index / 10 places the slot on a ten-slot bar; for example, Index 5 is halfway between
		// the two ends.
		Vector3 landingPosition = Vector3.Lerp(resourceBar_min, resourceBar_max, Index / 10.0f);
		Vector3 collectedPosition = landingPosition + 50 * Vector3.up;


		RectTransform resourceBarLanding = UIManager.Instance.Find("BattleInterface/ResourceBar").GetComponent<RectTransform>();
		
		Go.transform.SetParent(resourceBarLanding, false);
		RectTransform rect = Go.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(0, 0);
		rect.anchorMax = new Vector2(0.1f, 1);
		rect.localScale = Vector2.one;


		var script = Go.AddComponent<AnimatePositionScript2D>();
		float delay = 0.0f;
		float duration = 0.5f;
		GameObject toDestroy = Go;
		// Runs from the slot upward, the reverse of a drop's path into the bar.
		script.Init(landingPosition, collectedPosition, duration, delay, delegate() {
			this.Collect();
			toDestroy.AddComponent<FadeOutScript>();
		});
		Go.transform.position = landingPosition;
		Go = null;
		IsDead = true;
	}

	public override void Tick(Battle battle, int milliseconds) {

	}

	/// <summary>
	/// Only sets the flag; unlike a drop, there is no pending count to take back.
	/// </summary>
	public void Collect() {
		if (!Collected) {
			Collected = true;
		}
	}
}
