/*
 * Starts the attached Light at intensity 7 and lowers it every frame until it reaches zero, then
 * destroys its GameObject.
 */
using UnityEngine;

public class lightScript : MonoBehaviour
{
    bool Impact;
    public float Sqr;
    void Start()
    {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 7f;
        Sqr = gameObject.GetComponent<Light>().intensity * this.gameObject.GetComponent<Light>().intensity * (this.gameObject.GetComponent<Light>().intensity < 0 ? -1 : 1);
    }


    void Update()
    {
        if (Impact == true)
        {
            // Each frame subtracts Sqr*0.0001*3600*deltaTime: at 60 frames per second that is
            // 49*0.0001*60 ≈ 0.29, so about 24 frames.
            gameObject.GetComponent<Light>().intensity = gameObject.GetComponent<Light>().intensity - (Time.deltaTime * 3600f * Sqr * 0.0001f);
            if (this.gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
