/*
 * Supplies a world position at which something can be spawned.
 */
using UnityEngine;

public interface ISpawnLocation
{
	Vector3 Get();
}
