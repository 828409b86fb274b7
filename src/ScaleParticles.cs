/*
 * Scales a particle system's size and vertical speed by scaleFactor, applying it in Start and
 * again whenever Return is pressed.
 */
using UnityEngine;

public class ScaleParticles : MonoBehaviour {
    private ParticleSystem particleSystem;
    public bool negative = false;
    public float scaleFactor = 1f;

    private int dir;
    private float baseSizeMin;
    private float baseSizeMax;

	// Use this for initialization
	void Start () {
        particleSystem = gameObject.GetComponent<ParticleSystem>();
        // Base range is captured once, so repeated SetScale calls multiply the original sizes;
        // base 0.5 to 1 with factor 2 always gives 1 to 2.
        baseSizeMin = particleSystem.sizeOverLifetime.size.constantMin;
        baseSizeMax = particleSystem.sizeOverLifetime.size.constantMax;
        SetScale();
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            SetScale();
        }
    }

    void SetScale()
    {
        if (negative)
        {
            dir = -1;
        }
        else
        {
            dir = 1;
        }

        var vel = particleSystem.velocityOverLifetime;
        // Constant y velocity of scaleFactor, with the sign flipped when negative: factor 3 gives
        // -3.
        vel.y = new ParticleSystem.MinMaxCurve(scaleFactor * dir, scaleFactor * dir);

        var size = particleSystem.sizeOverLifetime;
        size.size = new ParticleSystem.MinMaxCurve(baseSizeMin * scaleFactor, baseSizeMax * scaleFactor);
        ParticleSystem.MinMaxCurve newSize = size.size;
    }
}
