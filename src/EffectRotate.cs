using UnityEngine;

public class EffectRotate : MonoBehaviour {
    public Vector3 rotation;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        SimpleRotate();
	}

    void SimpleRotate()
    {
        transform.Rotate(rotation * Time.deltaTime);
    }
}
