/*
 * Moves the object's world position from a start to an end point with quadratic ease-in-out timed
 * by Time.time, after an optional delay, then calls an optional callback. Calling Init again
 * cancels any running move.
 */
using UnityEngine;
using System.Collections;

public class AnimatePositionScript : MonoBehaviour
{
	public delegate void AnimateComplete();
	private float StartTime;
	private float EndTime;
	private float Delay;
	private Vector3 StartPosition;
	private Vector3 EndPosition;
	private AnimateComplete OnComplete;

	public void Init(Vector3 startPosition, Vector3 endPosition, float seconds, float delay = 0f, AnimateComplete onComplete = null){
		this.StartPosition = startPosition;
		this.EndPosition = endPosition;
		this.StartTime = Time.time + delay;
		this.EndTime = StartTime + seconds;
		this.Delay = delay;
		this.OnComplete = onComplete;

		this.StopAllCoroutines ();
		this.StartCoroutine (Animate ());
	}

	IEnumerator Animate()
	{
		yield return new WaitForSeconds (this.Delay);

		while (Time.time < EndTime) {
			float t = Mathf.InverseLerp (StartTime, EndTime, Time.time);
			// perform ease-in-out
			if(t < 0.5){
				// For example, t = 0.25 gives 0.125 and t = 0.75 gives 0.875; both halves meet at
				// 0.5.
				t = 2 * t * t;
			} else {
				t = 1 - 2 * (1 - t) * (1 - t);
			}

			this.transform.position = Vector3.Lerp(StartPosition, EndPosition, t);

			yield return null;
		}

		this.transform.position = EndPosition;

		if (OnComplete != null) {
			this.OnComplete ();
		}
	}
}
