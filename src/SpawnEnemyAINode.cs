/*
 * Spawns an enemy of a given type and level at a fixed position through the battle. A spawned
 * creature is marked as counting for the wave and, if a property was given, stored on this
 * creature's blackboard for later nodes. The node succeeds even when no creature was returned.
 */
using UnityEngine;

public class SpawnEnemyAINode : AINode
{

    private Vector3 Position;
    private string Type;
    private BlackboardProperty<Creature> PropertyToStoreReferenceIn;
    private int Level;
    public SpawnEnemyAINode(string type, Vector3 position, BlackboardProperty<Creature> propertyToStoreReferenceIn = null, int level = 1)
    {
        this.Type = type;
        this.Position = position;
        this.PropertyToStoreReferenceIn = propertyToStoreReferenceIn;
        this.Level = level;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Creature creature = context.Battle.SpawnEnemy(Type, Level, Position);
        if (creature != null)
        {
            creature.CountsForWave = true;
            if (PropertyToStoreReferenceIn != null)
            {
                context.Creature.Blackboard.Set(PropertyToStoreReferenceIn, creature);
            }
        }
        return AINodeStatus.SUCCESS;
    }
}
