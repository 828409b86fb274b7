/*
 * Turns the hit animation layer fully on while one of its states plays and off again on exit.
 */
using UnityEngine;

//애니메이션 레이어를 활용해서 각 부분과 겹치지 않는 애니메이팅 구현
//FSM마다 레이어 가중치 수정
//히트 상태 머신이면 종료시 Hit 트리거 해지
public class HeroHitFSM : StateMachineBehaviour
{

    //캐릭터 히트 상태 진입시 히트 레이어 가중치 설정
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetLayerWeight(layerIndex, 1);
    }
    //히트상태 종료시 가중치 초기화, Hit 트리거 취소
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears any "Hit" set while this state played, so a later transition does not use it.
        animator.ResetTrigger("Hit");
        animator.SetLayerWeight(layerIndex, 0);
    }
}
