/*
 * Fades an Image out and then destroys its GameObject; if there is no Image, the GameObject is
 * destroyed at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gradually fades out the attached UI graphic element by changing its alpha over time.
/// </summary>
public class FadeOutScript : MonoBehaviour
{
    private Image Image;

    private IEnumerator Start()
    {
        Image = this.GetComponent<Image>();

        if (!Image)
        {
            Destroy(gameObject);
            yield break;
        }

        while (Image.color.a > 0)
        {
            Color color = Image.color;
            // Alpha drops by one unit per second, so a fully opaque image vanishes in about a
            // second and one at 0.5 alpha in half that time.
            color.a -= Time.deltaTime;
            Image.color = color;
            yield return null;
        }

        Destroy(gameObject);
    }
}
