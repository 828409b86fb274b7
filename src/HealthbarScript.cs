/*
 * Shows a fraction as an Image fill amount, clamped so that 1.5 shows a full bar and -0.2 an empty
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthbarScript : MonoBehaviour
{
    public Image FillBar;

    public void SetFraction(float fraction)
    {
        FillBar.fillAmount = Mathf.Clamp01(fraction);
    }
}
