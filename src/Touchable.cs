/*
 * A Text component subclass whose Awake only runs the base behaviour.
 */
using UnityEngine;

using UnityEngine.UI;

public class Touchable : Text {
	protected override void Awake() {
		base.Awake();
	}
}
