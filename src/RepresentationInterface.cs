/*
 * Contract for a creature's visual side, grouping weapon and bar updates, body-point position
 * queries, ticking, movement and aiming commands, animation-state control, combat reactions,
 * lifetime and tinting. Tick takes integer milliseconds while VisualTick takes float seconds.
 * Unlike MovementInterface.MoveTo, the variant argument here has no default.
 */
using UnityEngine;

public abstract class RepresentationInterface
{
    public abstract void SetCreature(Creature creature);

    public abstract void SetWeapon(BattleWeapon weapon);

    public abstract void SetHealth(float fraction);

    public abstract void SetTime(float fraction);

    public abstract Vector3 GetPosition();

    public abstract Quaternion GetOrientation();

    public abstract Vector3 GetPosition(BodyPoint point);

    public abstract Quaternion GetOrientation(BodyPoint point);

    public abstract void GetWeaponPose(out Vector3 position, out Quaternion orientation);

    public abstract Vector3 GetPositionToAimAt();

    public abstract Vector3 GetSpawnPosition();

    public abstract void Tick(int milliseconds);

    public abstract void VisualTick(float seconds);

    public abstract void OnUpdateCamera();

    public abstract void MoveTo(Vector3 position, int milliseconds, string variant);

    public abstract void StopMoving();

    public abstract bool GetIsMoving();

    public abstract void ZapTo(Vector3 position);

    public abstract void TurnTo(Vector3 position);

    public abstract void AimTowards(Vector3 position, int milliseconds);

    public abstract void StopAiming();

    public abstract bool IsInAnimationState(CreatureAnimationState state, bool exact);

    public abstract void SetTargetAnimationState(CreatureAnimationState targetState);

    public abstract Vector3 GetStatusEffectScale();

    public abstract void Strike(int milliSeconds, string variant);

    public abstract void StartBurst(int milliSeconds, string variant);

    public abstract void StopBurst(int milliSeconds, string variant);

    public abstract void OnHit();

    public abstract void Die();

    public abstract void Remove();

    public abstract void Revive();

    public abstract void AddTint(Color color);

    public abstract void RemoveTint(Color color);

    public abstract void SetBarWorldOffset(Vector3 offset);

    public abstract void SetBarCanvasOffset(Vector3 offset);

    /// <summary>
    /// Builds an event carrying only a string. The shown implementation uses it for synthetic
    /// MoveEnd, Fire and AnimationFail events, which it passes on as if the animator had raised
    /// them.
    /// </summary>
    protected AnimationEvent GenerateAnimationEvent(string stringParameter = null)
    {
        return new AnimationEvent { stringParameter = stringParameter };
    }
}
