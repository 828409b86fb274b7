/*
 * Eases the object's world position from a start to an end point with a quadratic ease-in-out
 * timed by Time.realtimeSinceStartup, then calls an optional callback. Init records the times and
 * restarts the coroutine, so a new call replaces a running move. The initial delay uses
 * WaitForSeconds, which follows scaled time.
 */
using UnityEngine;
using System.Collections;

public class AnimatePositionScript2D : MonoBehaviour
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
		this.StartTime = Time.realtimeSinceStartup + delay;
		this.EndTime = StartTime + seconds;
		this.Delay = delay;
		this.OnComplete = onComplete;
		
		this.StopAllCoroutines ();
		this.StartCoroutine (Animate ());
	}
	
	IEnumerator Animate()
	{
		yield return new WaitForSeconds (this.Delay);
		
		// The comparison uses <=, so a frame landing exactly on EndTime still draws t = 1.
		while (Time.realtimeSinceStartup <= EndTime) {
			float t = Mathf.InverseLerp (StartTime, EndTime, Time.realtimeSinceStartup);
			// perform ease-in-out
			if(t < 0.5){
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
