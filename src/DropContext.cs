/*
 * Holds a drop origin and a scatter radius. getSpawnPosition returns a random point within plus or
 * minus spread of that origin on x and z, placed at ground height.
 */
using UnityEngine;

public class DropContext
{
    public Vector3 position;
    public float spread = 2f;

    public DropContext(Vector3 position, float spread = 2f)
    {
        this.position = position;
        this.spread = spread;
    }

    public Vector3 getSpawnPosition()
    {
        Vector3 spawnPosition = this.position;
        spawnPosition.x += Random.Range(-this.spread, this.spread);
        // The height of position is not kept. For example, position (5, 3, 5) with spread 2 gives
        // x and z anywhere in [3, 7] and y exactly 0.
        spawnPosition.y = 0f;
        spawnPosition.z += Random.Range(-this.spread, this.spread);
        return spawnPosition;
    }
}
