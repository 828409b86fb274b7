using UnityEngine;

/// <summary>
/// Returns true if a creature is in the provided beam.
/// 
/// The half width is the width from the line to one side. So a half width
/// of 1 would mean that a creature with a distance of 1 units from the center
/// would still be contained by the cube.
/// </summary>
public class InBeamFilter : ICreatureFilter {

    private Vector3 Origin;
    private Vector3 Direction;
	private float MaxDistance;
    private float HalfWidth;

    public InBeamFilter(Vector3 origin, Vector3 direction, float maxDistance, float halfWidth) {
        this.Origin = origin;
        this.Direction = direction;
        this.MaxDistance = maxDistance;
        this.HalfWidth = halfWidth;
    }
    
    public bool Matches(Creature creature) {
        // Distance from the line of the cube
        Vector3 vectorDistance = Origin - creature.Position - Vector3.Dot(Origin - creature.Position, Direction) * Direction;
        float distance = vectorDistance.magnitude;
        return distance <= HalfWidth
            && Vector3.Dot(Direction, (creature.Position - Origin).normalized) > 0
            && Vector3.Distance(creature.Position, Origin) < MaxDistance;
    }
}
