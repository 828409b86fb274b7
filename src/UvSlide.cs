/*
 * Each frame drives a per-renderer material copy from inspector values: an absolute texture
 * offset, the alpha of _TintColor with its RGB kept, and a rotation in degrees per second.
 * OnDestroy releases that copy.
 */
using UnityEngine;

public class UvSlide : MonoBehaviour {
    public float alpha;
    public float xOffset;
    public float yOffset;
    public Vector3 rotation;

    Renderer rend;
    Material mat;
	// Use this for initialization
	void Start () {
        rend = this.GetComponent<Renderer>();
        mat = rend.material;
	}
	
	// Update is called once per frame
	void Update () {
        mat.mainTextureOffset = new Vector2(xOffset, yOffset);
        Color _tintColor = mat.GetColor("_TintColor");
        _tintColor.a = alpha;
        mat.SetColor("_TintColor", _tintColor);
        this.transform.Rotate(rotation * Time.deltaTime);
	}

    void OnDestroy()
    {
        Destroy(mat);
    }
}
