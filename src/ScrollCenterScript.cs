/*
 * Scrolls a ScrollRect so a chosen object lines up with a helper transform, easing over Duration
 * seconds. ScrollTo starts a coroutine that waits for the end of the frame, then records clamped
 * start and end normalized positions. Update interpolates between them each frame until the time
 * is up, and StopScroll halts the motion wherever it is.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScrollCenterScript : MonoBehaviour
{

    public ScrollRect ScrollRect;
    public float Duration = 1.2f;
    public RectTransform Content;
    public RectTransform CenterHelper;
    public GameObject ObjectToBeCentered;
    
    private Vector3 startPosition;
    private Vector3 endPosition;
    private bool IsScrolling;
    
    private Vector2 velocity;
    private float StartTime;
    
    // Call from xml
    public void ScrollTo(GameObject objectToBeCentered)
    {
        StartCoroutine(WaitAndScrollTo(objectToBeCentered));
    }

    public IEnumerator WaitAndScrollTo(GameObject objectToBeCentered)
    {
        yield return new WaitForEndOfFrame();

        // Immediately set current selected button
        ObjectToBeCentered = objectToBeCentered;

        IsScrolling = true;
        StartTime = Time.time;
        startPosition = ClampPosition(Content.position);
        // The content moves by the gap between the object and the helper, which brings the object
        // onto the helper's position.
        endPosition = ClampPosition(Content.position + (CenterHelper.transform.position - ObjectToBeCentered.transform.position));
    }

    public void StopScroll()
    {
        IsScrolling = false;
    }

    void Update()
    {
        if (IsScrolling)
        {
            // Scroll
            float t = Mathf.InverseLerp(StartTime, StartTime + Duration, Time.time);
            
            // Eased effect
            if (t < 0.5)
            {
                // Quadratic ease in and out: t of 0.25 becomes 0.125 and 0.75 becomes 0.875, so
                // the motion is slow at both ends.
                t = 2f * t * t;
            }
            else
            {
                t = 1f - 2f * (1f - t) * (1f - t);
            }

            ScrollRect.normalizedPosition = Vector2.Lerp(startPosition, endPosition, t);
            
            // InverseLerp clamps t to 1 once the end time is passed, so the last frame lands
            // exactly on endPosition before scrolling stops.
            if (Time.time > StartTime + Duration)
            {
                IsScrolling = false;
            }
        }
    }

    private Vector2 ClampPosition(Vector3 position)
    {
        // Tries the position on Content, reads the normalized position that the ScrollRect reports
        // for it, clamped to 0..1, and then puts Content back.
        Vector3 originalPosition = Content.position;
        Content.position = position;
        Vector2 clampedPosition = new Vector2(Mathf.Clamp01(ScrollRect.horizontalNormalizedPosition), Mathf.Clamp01(ScrollRect.verticalNormalizedPosition));
        Content.position = originalPosition;

        return clampedPosition;
    }
}
