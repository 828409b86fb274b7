/*
 * Holds public grip and projectile transforms and keeps the AnimatedRepresentation passed to
 * SetRepresentation.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour
{
    private AnimatedRepresentation Representation;

    public Transform GripPoint;

    public Transform ProjectilePoint;

    private void Start()
    {

    }

    public void SetRepresentation(AnimatedRepresentation representation)
    {
        Representation = representation;
    }
}
