/*
 * Keeps a text label over a world point that drifts upward, following it in screen space through
 * the battle camera until the label is destroyed when its lifetime ends.
 */
using UnityEngine;

public class FlyingTextScript : MonoBehaviour
{
    public RectTransform myTransform;
    public UnityEngine.UI.Text myText;
    
    private Camera myCamera;

    private Vector3 position;
    private Vector3 velocity;
    private float startTime;

    void Start ()
    {
        // While this is where we would have preferred to run the
        // initialization (with the Init method), the problem is
        // that UGUI won't see the changes to the RectTransform unless
        // they are made in Start.
    }

    /// <summary>
    /// Must be called before the first Update, because it sets the camera that UpdatePosition
    /// reads; the default lifetime is 0.5 seconds.
    /// </summary>
    public void Init (string text, Vector3 worldPosition, float lifeTime = 0.5f)
    {
        myCamera = BattleLogic.Instance.BattleCamera;
        myText.text = text;

        position = worldPosition;
        // Drift is one unit per second upward plus a random vector of length up to 0.5.
        velocity = Vector3.up + UnityEngine.Random.insideUnitSphere * 0.5f;
        startTime = Time.time;

        Destroy(gameObject, lifeTime);

        UpdatePosition();
    }
	
	void Update ()
    {
        position += velocity * Time.deltaTime;

        UpdatePosition();
	}

    void UpdatePosition ()
    {
        Vector3 screenPosition = myCamera.WorldToViewportPoint(position);
        // The anchors form a box 0.2 of the screen wide and high around the viewport point, and
        // zero offsets make the rect fill it: viewport (0.5, 0.3) gives anchors (0.4, 0.2) to
        // (0.6, 0.4).
        myTransform.anchorMin = new Vector2(screenPosition.x - 0.1f, screenPosition.y - 0.1f);
        myTransform.anchorMax = new Vector2(screenPosition.x + 0.1f, screenPosition.y + 0.1f);
        myTransform.offsetMax = Vector2.zero;
        myTransform.offsetMin = Vector2.zero;
    }
}
