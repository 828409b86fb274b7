/*
 * A bomb marker that stays alive only while its GameObject exists, and marks itself dead once that
 * object has been destroyed elsewhere.
 */
using UnityEngine;

public class AirstrikeBomb : BattleObject {

	public AirstrikeBomb(Vector3 position) {
		Position = position;
	}

	public override void OnInstantiate(GameObject go) {
		Go = go;
		Go.transform.position = Position;
	}

	public override void Tick(Battle battle, int milliseconds) {
		if (Go == null) {
			IsDead = true;
		}
	}
}
