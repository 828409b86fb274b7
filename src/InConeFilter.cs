/*
 * Matches creatures whose Position lies within MaxDistance of Center and strictly less than
 * HalfAngle from Direction.
 */
using UnityEngine;

/// <summary>
/// Returns true if a creature is in the provided cone.
/// </summary>
public class InConeFilter : ICreatureFilter {

    private Vector3 Center;
    private Vector3 Direction;
	private float MaxDistance;
    private float HalfAngle;

    public InConeFilter(Vector3 center, Vector3 direction, float maxDistance, float halfAngle) {
        this.Center = center;
        this.Direction = direction;
        this.MaxDistance = maxDistance;
        this.HalfAngle = halfAngle;
    }
    
    /// <summary>
    /// Vector3.Angle returns degrees, so a HalfAngle of 45 admits a cone 90 degrees wide.
    /// </summary>
    public bool Matches(Creature creature) {
		return Vector3.Distance(creature.Position, this.Center) <= MaxDistance
			&& Vector3.Angle(Direction, (creature.Position - Center).normalized) < HalfAngle;
    }
}
