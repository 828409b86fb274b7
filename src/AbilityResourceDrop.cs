/*
 * Animates one dropped ability resource flying into the resource bar while the battle counts it as
 * pending. OnInstantiate adds the pending unit, finds which bar slot the unit changes, moves the
 * object under the bar and starts a 2D animation. The animation's callback then calls Collect,
 * which removes the pending unit, and destroys the object.
 */
using UnityEngine;

public class AbilityResourceDrop : BattleObject {

	private AbilityResource ResourceType;
	private Battle Battle;
	/// <summary>
	/// Guards Collect so the pending count is taken back at most once.
	/// </summary>
	private bool Collected = false;

	public AbilityResourceDrop(Battle battle, AbilityResource resourceType, Vector3 position) {
		ResourceType = resourceType;
		Position = position;
		Battle = battle;
	}

	public override void OnInstantiate(GameObject go) {		
		// Added before the slot search below and balanced by the -1 in Collect.
		Battle.AddPendingResource(ResourceType, 1);
		Go = go;
		Go.transform.position = Position;
		Go.transform.localScale = Vector3.one * 0.5f;


		// Calculate where it should go to (based on the resource bar)
		Vector3 collectedPosition = Position;
		Vector3 landingPosition = Position;

		AbilityResources expected = new AbilityResources(0, 0, 0, 0, 0, 0);
		expected.AddResource(ResourceType, 1);

		RectTransform resourceBar = UIManager.Instance.Find("BattleInterface/ResourceBar/ResourcesHolder").GetComponent<RectTransform>();
		

		Vector3 resourceBar_min = resourceBar.TransformPoint(new Vector3(resourceBar.rect.xMin, resourceBar.rect.center.y, 0));
		Vector3 resourceBar_max = resourceBar.TransformPoint(new Vector3(resourceBar.rect.xMax, resourceBar.rect.center.y, 0));

		// The bar is built with and without one extra unit of this resource, and the first index
		// where the two differ is the slot the new unit fills.
		AbilityResource[] currentResources = Battle.GetResourceArray(true, expected);
		AbilityResource[] lastResources = Battle.GetResourceArray(true, null);
		
		for (int i = 0; i < currentResources.Length; ++i) {
			// We just found a resource that was different! Time to move the landing position
			if (currentResources[i] != lastResources[i]) {
				// The start point lies 10% of the bar width past the min end, since max - 1.1 *
				// (max - min) = min - 0.1 * (max - min).
				collectedPosition = resourceBar_max - 1.1f * (resourceBar_max - resourceBar_min);
				// Slot i on a ten-slot bar; for example, i = 3 lands 30% of the way from min to
				// max.
				landingPosition = Vector3.Lerp(resourceBar_min, resourceBar_max, i / 10.0f);
				break;
			}
		}

		RectTransform resourceBarLanding = UIManager.Instance.Find("BattleInterface/ResourceBar").GetComponent<RectTransform>();

		Go.transform.SetParent(resourceBarLanding, false);
		RectTransform rect = Go.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(0, 0);
		rect.anchorMax = new Vector2(0.1f, 1);
		rect.localScale = Vector2.one;
		

		var script = Go.AddComponent<AnimatePositionScript2D>();
		float delay = 0.0f;
		// The duration scales with flight length; the full span from the start point to max is 1.1
		// bar widths and takes 0.8 s. For example, slot 0 is 0.1 widths away and takes about 0.07
		// s.
		float duration = 0.8f * Vector3.Distance(collectedPosition, landingPosition) / Vector3.Distance(collectedPosition, resourceBar_max);
		GameObject toDestroy = Go;
		script.Init(collectedPosition, landingPosition, duration, delay, delegate() {
			this.Collect();
			Object.Destroy(toDestroy);
		});
		Go.transform.position = collectedPosition;
		// The battle stops managing the GameObject here, and only the animation callback destroys
		// it, through toDestroy.
		Go = null;
		IsDead = true;
	}

	public override void Tick(Battle battle, int milliseconds) {

	}

	public void Collect() {
		if (!Collected) {
			Collected = true;
			Battle.AddPendingResource(ResourceType, -1);
		}
	}
}
