/*
 * Condition that holds when no creature in the battle, of any faction, stands within Radius of a
 * fixed position.
 */
using UnityEngine;

public class IsEmptySpotAINode : ConditionAINode
{
    private Vector3 Position;
    private float Radius;

    public IsEmptySpotAINode(Vector3 position, float radius = 1f)
    {
        Position = position;
        Radius = radius;
    }

    protected override bool IsMet(AIContext context)
    {
        Creature closest = CreatureSearch.GetClosest(context.Battle.Creatures, this.Position);
        // A distance exactly equal to Radius counts as empty.
        return closest == null || Vector3.Distance(Position, closest.Position) >= this.Radius;

    }

}
