using UnityEngine;

public class LookAtCamera : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update ()
    {
        if(Camera.main)
        {
            transform.LookAt(Camera.main.transform.position, Vector3.up);
        }
        else
        {
            transform.LookAt(BattleLogic.Instance.BattleCamera.transform.position, Vector3.up);
        }
    }
}
