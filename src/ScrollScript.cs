/*
 * Snaps a ScrollRect to evenly spaced pages, can page through them on a timer, and highlights the
 * tab of the current page. Start, or ReInit when the page count changes, builds the normalized
 * stop positions. OnDrag, DragEnd and OnPointerDown are called from outside around a drag: they
 * record the page a drag started on, pick a target page on release, and start an eased move that
 * Update advances each frame. Target is shared by dragging, auto-scrolling and the tab highlight,
 * so all three agree on the current page.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollScript : MonoBehaviour {
    [Tooltip("How quickly the GUI snaps to each panel")]
    public float snapSpeed;
    /// <summary>
    /// Release speed above which a drag ending nearest its start page still moves one page.
    /// </summary>
    public float inertiaCutoffMagnitude;
    /// <summary>
    /// Normalized scroll position of each page, from 0 to 1.
    /// </summary>
    float[] points;

    [Tooltip("how many screens or pages are there within the content (steps)")]
    public int screens = 1;

    [Tooltip("Snap horizontally")]
    public bool snapInH = true;

    [Tooltip("Snap vertically")]
    public bool snapInV = true;

    [Tooltip("Loop screens, but only if they also snap in that orientation")]
    public bool loopScreens = false;

    // Cached variables
    float stepSize;
    ScrollRect scroll;
    bool LerpH;
    float targetH;
    bool LerpV;
    float targetV;
    bool click = false;
    bool dragInit = true;
    int dragStartNearest;
    /// <summary>
    /// Index into points of the page being shown or moved to.
    /// </summary>
    int Target;

	[Tooltip("If >0, will scroll automatically every X seconds")]
	public int autoScrollSpeed = -1;
	float lastScrollTime;
	List<GameObject> Tabs;

    // Use this for initialization
    void Start() {
        scroll = gameObject.GetComponent<ScrollRect>();
        scroll.inertia = true;

        if (screens > 0) {
            points = new float[screens];
            // With 5 screens the step is 0.25 and points are 0, 0.25, 0.5, 0.75, 1. One screen, or
            // zero or fewer, leaves a single point at 0, so index 0 is always valid.
            stepSize = screens > 1 ? 1f / (float)(screens - 1) : 0f;
            for (int i = 0; i < screens; i++) {
                points[i] = i * stepSize;
            }
        } else {
            points = new float[1];
            points[0] = 0;
        }
    }

    // Update is called once per frame
    void Update() {
		if (LerpH) {
			// Lerp moves a fraction of the remaining gap each frame, so the motion slows near the
			// target. Example: snapSpeed 10 at 60 frames per second closes about 17% per frame,
			// and a fraction of 1 or more lands at once.
			scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition, targetH, snapSpeed * Time.deltaTime);
			if (Mathf.Approximately(scroll.horizontalNormalizedPosition, targetH)) {
				LerpH = false;
			}
		}

        if (LerpV) {
			scroll.verticalNormalizedPosition = Mathf.Lerp(scroll.verticalNormalizedPosition, targetV, snapSpeed * Time.deltaTime);
			if (Mathf.Approximately(scroll.verticalNormalizedPosition, targetV)) {
				LerpV = false;
			}
		}

		// dragInit is false from the first OnDrag until DragEnd, so auto-scrolling pauses during a
		// drag.
		if (autoScrollSpeed >0 && dragInit && GameLogic.Periodic(1f,0.0f)) {
			// Example: interval 5 and last turn at 100s: the page turns once real time passes
			// 105s, and wraps to the first page after the last.
			if (lastScrollTime + autoScrollSpeed < Time.realtimeSinceStartup) {
				Target++;
				if (Target >= points.Length) {
					Target = 0;
				}

				if (scroll.horizontal && snapInH) {
					targetH = points [Target];
					LerpH = true;
				}

				if (scroll.vertical && snapInV) {
					targetV = points [Target];
					LerpV = true;
				}

				lastScrollTime = Time.realtimeSinceStartup;
				RefreshBannerTabs ();
			}
		}
    }

	/// <summary>
	/// Resets to the first page, stops any snapping, rebuilds the stop points as Start does, and
	/// restarts the auto-scroll timer.
	/// </summary>
	public void ReInit(int items, List<GameObject> tabs=null) {
		Target = 0;
		Tabs = tabs;
		scroll = gameObject.GetComponent<ScrollRect>();
		scroll.horizontalNormalizedPosition = 0;
		scroll.verticalNormalizedPosition = 0;
		dragStartNearest = 0;
		LerpH = false;
		LerpV = false;

		screens = items;
		scroll = gameObject.GetComponent<ScrollRect>();
		scroll.inertia = true;

		if (screens > 0) {
			points = new float[screens];
			stepSize = screens > 1 ? 1f / (float)(screens - 1) : 0f;
			for (int i = 0; i < screens; i++) {
				points[i] = i * stepSize;
			}
		} else {
			points = new float[1];
			points[0] = 0;
		}

		lastScrollTime = Time.realtimeSinceStartup;
		RefreshBannerTabs ();
	}

	/// <summary>
	/// Tab i is brightened when i equals Target, so the tabs must be listed in page order.
	/// </summary>
	public void RefreshBannerTabs() {
		if (Tabs != null) {
			int count = 0;
			foreach (GameObject item in Tabs) {
				if (count == Target) {
					UIManager.Instance.SetButtonColorMultiplier(item, 1.5f);
				} else {
					UIManager.Instance.SetButtonColorMultiplier(item, 1.0f);
				}
				count++;
			}
		}
	}

    public void DragEnd() {
        // The nearest page is taken from the position on the snapping axis, as in OnDrag.
        Target = FindNearest(SnapsVerticallyOnly() ? scroll.verticalNormalizedPosition : scroll.horizontalNormalizedPosition, points);
        float axisVelocity = SnapsVerticallyOnly() ? scroll.velocity.y : scroll.velocity.x;

        if (Target == dragStartNearest) {
            // Comparing squared values avoids a square root. Example: cutoff 200 and velocity
            // (-300, 0) give 90000 > 40000, so Target becomes the start page plus one, clamped to
            // the last page.
            if (scroll.velocity.sqrMagnitude > inertiaCutoffMagnitude * inertiaCutoffMagnitude) {
                if (axisVelocity < 0) {
                    Target = dragStartNearest + 1;
                } else if (axisVelocity > 1) {
                    Target = dragStartNearest - 1;
                }

                Target = Mathf.Clamp(Target, 0, points.Length - 1);
            }
        }

        // A snap starts only while the position is strictly between the ends; positions at or past
        // an end are left to the loop branch below.
        if (scroll.horizontal && snapInH && scroll.horizontalNormalizedPosition > 0 && scroll.horizontalNormalizedPosition < 1) {
            targetH = points[Target];
            LerpH = true;
        }

        if (scroll.vertical && snapInV && scroll.verticalNormalizedPosition > 0 && scroll.verticalNormalizedPosition < 1) {
            targetV = points[Target];
            LerpV = true;
        }

        // Dragging past an end by more than a tenth of a step (a fifth vertically) jumps to the
        // opposite end. Example: with a step of 0.25, horizontal positions below -0.025 go to the
        // last page.
        if (loopScreens) {
            if (scroll.horizontal && snapInH) {
                if (scroll.horizontalNormalizedPosition < (0 - (stepSize / 10))) {
                    Target = points.Length - 1;
                    targetH = points[Target];
                    LerpH = true;
                } else if (scroll.horizontalNormalizedPosition > (1 + (stepSize / 10))) {
                    Target = 0;
                    targetH = points[Target];
                    LerpH = true;
                }
            }

            if (scroll.vertical && snapInV) {
                if (scroll.verticalNormalizedPosition < (0 - (stepSize / 5))) {
                    Target = points.Length - 1;
                    targetV = points[Target];
                    LerpV = true;
                } else if (scroll.verticalNormalizedPosition > (1 + (stepSize / 5))) {
                    Target = 0;
                    targetV = points[Target];
                    LerpV = true;
                }
            }
        }

		// Restarting the timer makes auto-scroll wait a full interval after a drag.
		lastScrollTime = Time.realtimeSinceStartup;
		RefreshBannerTabs ();
        // Lets the next OnDrag record a new start page.
        dragInit = true;
    }

    /// <summary>
    /// Any drag cancels a pending click and stops snapping, so the finger alone sets the position.
    /// </summary>
    public void OnDrag() {
        click = false;
        if (dragInit) {
            dragStartNearest = FindNearest(SnapsVerticallyOnly() ? scroll.verticalNormalizedPosition : scroll.horizontalNormalizedPosition, points);
            dragInit = false;
        }

        LerpH = false;
        LerpV = false;
    }

    public void OnPointerDown() {
        click = true;
    }

    /// <summary>
    /// True only after a pointer down with no drag since.
    /// </summary>
    public bool CheckClick() {
        return click;
    }

    /// <summary>
    /// Strict less-than gives ties to the lower index, and an empty array returns 0. Example: 0.6
    /// among 0, 0.25, 0.5, 0.75, 1 returns index 2, at distance 0.1 against 0.15.
    /// </summary>
    int FindNearest(float f, float[] array) {
        float distance = Mathf.Infinity;
        int output = 0;
        for (int index = 0; index < array.Length; index++) {
            if (Mathf.Abs(array[index] - f) < distance) {
                distance = Mathf.Abs(array[index] - f);
                output = index;
            }
        }
        return output;
    }

    public int GetTarget() {
        return Target;
    }

    bool SnapsVerticallyOnly() {
        return !(scroll.horizontal && snapInH) && scroll.vertical && snapInV;
    }
}
