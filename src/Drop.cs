/*
 * A loot item that bounces on the ground after it spawns. When victory starts, it flies to a point
 * on screen and is credited to the battle. All of its movement is visual and happens in
 * VisualTick.
 */
using UnityEngine;

public class Drop : BattleObject {
	private Vector3 velocity;
	private LootItem lootItem;
	private Vector3 gravity = Vector3.down * 9.81f;
	private int Bounces = 5;
	
	public Drop(Battle battle, LootItem drop, Vector3 position) {
		Vector2 circle = Random.insideUnitCircle;
		circle.Normalize();
		lootItem = drop;
		// A random horizontal direction of unit length, plus an upward speed of 5.
		velocity = new Vector3(circle.x, 5, circle.y);
		Position = position;
	}

	public override void OnInstantiate(GameObject go) {
		Go = go;
		Go.transform.position = Position;
	}

	public override void Tick(Battle battle, int milliseconds) {
	}
	
	public override void OnVictoryStart(Battle battle) {
		Vector3 fromPosition = Go.transform.position;
		Vector3 screenPosition = BattleLogic.Instance.BattleCamera.WorldToViewportPoint(fromPosition);
		
		// A viewport point near the top of the screen; z = 5 is the distance in front of the
		// camera.
		Vector3 toPosition = new Vector3(.55f, 0.92f, 5f);
		// fate or gems to the Soul stone when it's a victory
		if (lootItem is ResourcesLootItem && (lootItem as ResourcesLootItem).GetResourceType() == ResourceType.GEMS) {
			// Gem drops fly to a point further to the right.
			toPosition = new Vector3(.73f, 0.92f, 5f);
		}
		
		var collectUI = BattleLogic.Instance.BattleCamera.ViewportToWorldPoint(toPosition);
		var script = Go.AddComponent<AnimatePositionScript>();
		// Each drop waits a random 0 to 1 s before flying. Range(1f, 1f) always yields 1 s.
		float delay = Random.value;
		float duration = Random.Range(1f, 1f);
		GameObject toDestroy = Go;
		script.Init(fromPosition, collectUI, duration, delay, delegate() {
			battle.AddCollectedLootItem(lootItem);
			Object.Destroy(toDestroy);
		});

		// The animation now owns the GameObject, and the callback destroys it after crediting the
		// loot.
		Go = null;
		IsDead = true;
	}

	public override void VisualTick(float seconds) {
		// Bounces counts down from 5; once it drops below 0, the drop stops moving.
		if (Bounces >= 0) {
			velocity += gravity * seconds;
			Vector3 newPosition = Position + velocity * seconds;
			if (newPosition.y < 0) {
				newPosition.y = 0;
				// Each bounce keeps 60% of the velocity and reverses its vertical direction.
				velocity *= 0.6f;
				velocity.y *= -1;
				Bounces--;
			}
			Position = newPosition;
		}
	}
}
