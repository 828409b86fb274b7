/*
 * Keeps an Animator's Blend parameter wandering: a coroutine eases it toward a random value in
 * 0..1, rests 1 to 5 seconds, and repeats until the coroutine stops along with the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IdleHeroScript : MonoBehaviour
{
    private Animator animator;
    

    // Use this for initialization
    private void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        StartCoroutine(ChangeIdle());
    }

    // Changes the blend of the idle animation. Run as a co-routine.
    private IEnumerator ChangeIdle()
    {
        float blend = 0;
        float targetBlend = 0;
        while (true)
        {
            targetBlend = UnityEngine.Random.value;

            while (blend != targetBlend)
            {
                // MoveTowards at 0.2 per second lands exactly on the target, which ends the inner
                // loop; a full sweep from 0 to 1 takes 5 seconds.
                blend = Mathf.MoveTowards(blend, targetBlend, Time.deltaTime * 0.2f);
                animator.SetFloat("Blend", blend);
                yield return null;
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 5.0f));
        }
    }
}
