using UnityEngine;

public abstract class BattleObject {

	private Vector3 _Position;

	// Create objects, evaluate state and destroy objects.
	public abstract void Tick(Battle battle, int milliseconds);

	protected BattleObject() {}

	public virtual Vector3 Position {
		get { return _Position; }
		set { 
			if (Go != null && Go.transform != null)
				Go.transform.position = value;
			_Position = value;
		}
	}

	// Interpolate positions between Ticks. No state change should happen here
	public virtual void VisualTick(float seconds) {
		
	}
	protected GameObject Go;
	public virtual void OnInstantiate(GameObject Go) {}

	public virtual bool IsDead { get; protected set; }
	protected Creature Originator;

	public void Die() {
		IsDead = true;

		if (Go != null) {
			Object.Destroy(Go);
			Go = null;
		}
	}

	public virtual void OnVictoryStart(Battle battle) {}
	public virtual void OnVictoryEnd(Battle battle) {}
}
