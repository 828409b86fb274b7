using UnityEngine;

/// <summary>
/// This class simulates a representation without all the graphical stuff.
/// </summary>
public class SimulatedRepresentation : RepresentationInterface {

	private Creature Creature;
	private Vector3 Position;
	private Vector3 SpawnPosition;
	private Quaternion Orientation;

	private bool IsMoving;
	private int MillisecondsLeftToReachTarget;
	private int OriginalMillisecondsLeftToReachTarget;
	private Vector3 StartPosition;
	private Vector3 TargetPosition;
	
	private int AnimationState;

	/// <summary>
	/// Constructor for a simulated representation.
	/// </summary>
	public SimulatedRepresentation(Vector3 position) {
		this.Position = position;
		this.SpawnPosition = position;
	}	

	public override void SetCreature(Creature creature) {
		this.Creature = creature;
	}

	public override void SetWeapon(BattleWeapon weapon) {
		// What kind of weapon it is doesn't matter for the simulation
	}
	
	/// <summary>
	/// Tick this representation in the simulation.
	/// </summary>
	public override void Tick(int milliSeconds) {
		if (IsMoving) {
			MillisecondsLeftToReachTarget -= milliSeconds;
			if (MillisecondsLeftToReachTarget <= 0) {
				IsMoving = false;
				this.Position = TargetPosition;
				OnAnimationEvent(GenerateAnimationEvent("MoveEnd"));
			} else {
				Position = Vector3.Lerp(TargetPosition, StartPosition, ((float) MillisecondsLeftToReachTarget)/(float) OriginalMillisecondsLeftToReachTarget);
			}
		}
	}

	public override void VisualTick(float seconds) { }

	public override void OnUpdateCamera() {	}
	

	
	//==========================================================================
	// MOVING
	//==========================================================================	
	
	public override void MoveTo(Vector3 position, int milliSeconds, string variant) {
		if (milliSeconds == 0) {
			// Instant teleport
			IsMoving = false;
			this.TargetPosition = position;
			if (this.TargetPosition != this.Position) {
				Orientation = Quaternion.LookRotation((TargetPosition - Position).normalized);
			}
			this.Position = this.TargetPosition;
			OnAnimationEvent(GenerateAnimationEvent("MoveEnd"));
		}  else {
			IsMoving = true;
			TargetPosition = position;
			StartPosition = this.Position;
			MillisecondsLeftToReachTarget = milliSeconds;
			OriginalMillisecondsLeftToReachTarget = milliSeconds;
		}
	}

	public override void ZapTo(Vector3 position) {
		this.Position = position;
	}

	public override void StopMoving() {
		// Do nothing. Not relevant to simulation.
	}

	public override bool GetIsMoving() {
		return IsMoving;
	}
	
	//==========================================================================
	// AIMING
	//==========================================================================

	public override void TurnTo(Vector3 position) {
	}

	public override void AimTowards(Vector3 position, int milliSeconds) {
	}

	public override void StopAiming() {
	}

	//==========================================================================
	// ANIMATIONS
	//==========================================================================

	/**
	 * This needs to be called by an extending class when the animation event triggers.
	 */
	public virtual void OnAnimationEvent(AnimationEvent Event) {
		this.Creature.HandleAnimationEvent(Event);
	}
	
	public override void SetTargetAnimationState(CreatureAnimationState targetState) {
		this.AnimationState = (int) targetState;
	}
	
	
	private int GetAnimationState() {
		return this.AnimationState;
	}
	
	
	/**
	 * If exact is false the animator could still be transitioning to the given state,
	 * and set the boolean to true.
	 * 
	 * If exact is true it is not allowed to be a transition.
	 */
	public override bool IsInAnimationState(CreatureAnimationState state, bool exact) {
		return true;
	}
	
	public override void OnHit() { }
	
	public override void Strike(int milliSeconds, string variant) {
		this.Creature.HandleAnimationEvent(GenerateAnimationEvent("Fire"));
	}
	
	public override void StartBurst(int milliSeconds, string variant) { }

	public override void StopBurst(int milliSeconds, string variant) { }
	
	//==========================================================================
	// OTHER STUFF
	//==========================================================================
	
	public override void SetHealth(float fraction) { }

	public override void SetTime(float fraction) { }
	
	public override Vector3 GetPosition(BodyPoint point) {
		switch (point) {
        case BodyPoint.AIM:
        	return GetPositionToAimAt();
        case BodyPoint.WEAPON:
			Vector3 weaponPos;
			Quaternion _;
			GetWeaponPose(out weaponPos, out _);
			return weaponPos;
		default:
			return GetPosition();
		}
    }

	public override Quaternion GetOrientation(BodyPoint point) {
		return Quaternion.identity;
	}
	
	public override Vector3 GetPosition() {
		return Position;
	}

	public override Vector3 GetPositionToAimAt() {
		// Same simplifying assumption as the actual creature, i.e.
		// that the aiming ray intersects at the specific height above the feet
		// rather than the real location of the head.
		return GetPosition() + Vector3.up * 1.5f;
	}

	public override Vector3 GetSpawnPosition() {
		return SpawnPosition;
	}

	public override Quaternion GetOrientation() {
		return Orientation;
	}
	
	/**
	 * Needed in animation transformations, pretty useless outside of that.
	 * 
	 * The position is in global coordinates
	 * 
	 * The orientation is relative to the unit's core position/rotation.
	 */
	public override void GetWeaponPose(out Vector3 position, out Quaternion orientation) {
        position = GetPosition();
        orientation = GetOrientation();
	}

	public override void Die() {}

	public override void Remove() {}
	
	public override void Revive (){ }

	public override void AddTint (Color color) { }

	public override void RemoveTint (Color color) { }

	public override void SetBarWorldOffset (Vector3 offset) { }
	
	public override void SetBarCanvasOffset (Vector3 offset) { }
	
	public override Vector3 GetStatusEffectScale() {
		return Vector3.one;
	}
}
