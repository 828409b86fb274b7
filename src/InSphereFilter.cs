using UnityEngine;

/// <summary>
/// Returns true if a creature is in the provided sphere.
/// </summary>
public class InSphereFilter : ICreatureFilter {

    private Vector3 Center;
    private float Radius;

    public InSphereFilter(Vector3 center, float radius) {
        this.Center = center;
        this.Radius = radius;
    }
    
    public bool Matches(Creature creature) {
        return Vector3.Distance(creature.PositionToAimAt, this.Center) <= Radius
				|| Vector3.Distance(creature.Position, this.Center) <= Radius;
    }
}
