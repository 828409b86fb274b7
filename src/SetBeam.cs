/*
 * Draws a four-vertex beam with a LineRenderer from an origin to a target point, each end shifted
 * by its own offset. Start copies the additive-shader materials into per-instance materials,
 * installs them on the renderer and fixes the vertex count. Start must run before Update, because
 * Update reads the colour array that Start creates. Callers move the beam with SetPoints, while
 * Update recomputes the vertices and pushes the five inspector colours into each material's
 * _TintColor every frame, and OnDestroy releases the copied materials.
 */
using UnityEngine;

public class SetBeam : MonoBehaviour {
    public LineRenderer LR; //Line renderer of the beam
    public bool isEffectParent; //Should the effect change its rotation and position? used only for this example
    public Vector3 originPoint; //Origin point of the beam
    public Vector3 targetPoint; //Destination point of the beam
    public Vector3 origOffset; //Empty space between origin point and the target
    public Vector3 tarOffset;
    public float startWidth; //The width of the line in the start
    public float endWidth; //The width of the line in the end

    public Material[] beamMaterials; //Array of materials used to create the beam. Set the 4th material as the white glow, to avoid the wrong shading on the "flickering" materials
    public Color matColor1; //Color of the first material, the notation is like this because the colors are accessed by "_TintColor" and not by "_Color"
    public Color matColor2; //Color of the secont material
    public Color matColor3; //Color of the third material
    public Color matColor4; //Color of the fourth material
    public Color matColor5; //Color of the fifth material
    private Color[] matColors;
    private Material[] beamMats; //List of all materials. It needs to be a private variable because we adjust the rendering queue during the beam initialization, to avoid transparency issues, for example when you shot a beam behind a crate.

	// Use this for initialization
	void Start () {
        beamMats = new Material[beamMaterials.Length];
        matColors = new Color[5];
        // Both branches only warn and initialisation carries on; the five-material ceiling in the
        // message matches the five colour fields that SetColors copies.
        if (LR.materials.Length < beamMaterials.Length)
        {
            if (beamMaterials.Length > 5)
            {
                Debug.LogWarning("The linerender accepts only accepts " + LR.materials.Length + " materials. Please set the Material array to 5. You can't use more than 5 materials on this object.");
            }
            else
            {
                Debug.LogWarning("The linerender accepts only accepts " + LR.materials.Length + " materials. Please set the Material array to " + beamMaterials.Length + ".");
            }
        }
        for (int i = 0; i < beamMaterials.Length; i++)
        {
            // Only materials using the Particles/Additive shader are copied; instances made with
            // new Material belong to this component and are destroyed in OnDestroy.
            if (beamMaterials[i].shader.name == "Particles/Additive")
            {
                beamMats[i] = new Material(beamMaterials[i]);
                LR.materials[i] = beamMats[i];
            }
        }
        SetColors();
        // Assigning the whole array installs beamMats as the renderer's material set.
        LR.materials = beamMats;
        LR.SetVertexCount(4); //4 vertices on the beam, to make it curvature, you can add more points and make some maths to transform it into a nice curve
	}

    public void SetPoints(Vector3 orig, Vector3 tar) //You can add some animaiton to the beam, by changing its length on the Update(), just by passing the correct values to the method. Used by self destructing beam in the example
    {
        originPoint = orig;
        targetPoint = tar;
        if (isEffectParent) //If the effect is the parent (beam type 3) , we must update its position and rotation
        {
            gameObject.transform.position = originPoint;
            gameObject.transform.LookAt(targetPoint); //Roatates the effect to look at the target. Need to set the effect rotate to itself, on the unity editor
        }
        UpdatePosition();
    }

    public void UpdatePosition() //This method update the beam and its effects
    {
        // Each ratio is half the width divided by the beam length, used as a Lerp fraction: at
        // distance 10, startWidth 1 gives 0.05, so the second vertex sits 5% along, and endWidth 2
        // gives 0.1, placing the third vertex at 90%. The inner vertices take the offset of their
        // nearer end.
        float wid1 = startWidth / Vector3.Distance(originPoint, targetPoint) * 0.5f; //Calculates the ratio beteween the start width and the distance between origin and target points
        float wid2 = endWidth / Vector3.Distance(originPoint, targetPoint) * 0.5f; //Calculates the ratio beteween the end width and the distance between origin and target points

        LR.SetPositions(new Vector3[] { originPoint + origOffset, Vector3.Lerp(originPoint, targetPoint, wid1) + origOffset, Vector3.Lerp(originPoint, targetPoint, (1 - wid2)) + tarOffset, targetPoint + tarOffset }); //Sets the vertex of the line renderer
        LR.SetWidth(startWidth, endWidth); //Sets the width of the line renderer
    }

    // Update is called once per frame
	void Update () {
        UpdatePosition(); //For updating the beam position just by calling the same method
        SetColors();
        // matColors is indexed by material slot, so slot i takes the colour field numbered i+1.
        for (int i = 0; i < beamMats.Length && i < matColors.Length; i++)
        {
            if (beamMats[i] != null)
            {
                LR.materials[i].SetColor("_TintColor", matColors[i]); //Changes the color of the beams by changing the "_TintColor" of each shader
            }
        }
	}

    void SetColors()
    {
        matColors[0] = matColor1;
        matColors[1] = matColor2;
        matColors[2] = matColor3;
        matColors[3] = matColor4;
        matColors[4] = matColor5;
    }

    void OnDestroy()
    {
        // Only the copies made in Start are destroyed; the shared assets in beamMaterials are left
        // alone.
        foreach (Material m in beamMats)
        {
            Destroy(m); //Deletes all beam materials
        }
    }
}
