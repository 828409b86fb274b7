/*
 * Spins the object every frame about its own axes at xSpeed, ySpeed and zSpeed degrees per second.
 */
using UnityEngine;

public class KunaiRotation : MonoBehaviour
{
    public float xSpeed;
    public float ySpeed;
    public float zSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime keeps the spin rate the same at any frame rate.
        transform.Rotate(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, zSpeed * Time.deltaTime);
    }
}
