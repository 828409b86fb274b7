/*
 * An Animator state behaviour that reads the clip info of the next animation on layer 0 when its
 * state is entered.
 */
using UnityEngine;

public class RangedEnemyFSM : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		AnimatorClipInfo[] clipInfo = animator.GetNextAnimatorClipInfo(0);
		if (clipInfo != null && clipInfo.Length >= 1) {
		}
	}
}
