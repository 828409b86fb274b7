/*
 * Averages the per-frame rate over intervals of updateInterval seconds and writes it into a Text
 * label; Start schedules the whole GameObject for destruction.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsScript : MonoBehaviour
{
    public Text text;
    public float updateInterval = 0.5f;

    private float accum = 0f;
    private int frames = 0;
    private float timeleft = 0f;

    private void Start()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instantaneous rate: three frames of 0.02 s at timeScale 1 sum to
        // 150, which averages to 50 FPS. Because timeleft starts at 0, the first frame already
        // prints.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / (float)frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            text.text = format;

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
