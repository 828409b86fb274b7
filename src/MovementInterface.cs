/*
 * Contract for movement controllers that are ticked with elapsed milliseconds and told to move,
 * aim, strike or fire bursts; MoveTo's variant defaults to null.
 */
using UnityEngine;

public abstract class MovementInterface
{
    public abstract void Tick(int milliSeconds);

    public abstract void MoveTo(Vector3 position, int milliSeconds, string variant = null);

    public abstract void AimTowards(Vector3 position, int milliSeconds);

    public abstract void Strike(int milliSeconds, string variant);

    public abstract void StartBurst(int milliSeconds, string variant);

    public abstract void StopBurst(int milliSeconds, string variant);
}
