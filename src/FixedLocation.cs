/*
 * Spawn location that returns the same point, given at construction, on every call.
 */
using UnityEngine;

public class FixedLocation : ISpawnLocation
{
	private float X;
	private float Y;
	private float Z;

	public FixedLocation (float x, float y, float z)
	{
		this.X = x;
		this.Y = y;
		this.Z = z;
	}

	public Vector3 Get ()
	{
		return new Vector3 (X, Y, Z);
	}
}
