/*
 * Passes Animator state and sub-state-machine enter and exit callbacks to the CreatureScript on
 * the animated object, using a trigger string set for each state in the inspector. Each callback
 * fetches the component through the cached helper. It forwards only when the component exists and
 * that callback's own string is non-empty, so a state can report entry only, exit only, or
 * nothing.
 */
using UnityEngine;

//애니메이션컨트롤러에 FSM스테이트 마다 스크립트 새팅
public class HeroFSM : StateMachineBehaviour
{
    //CreatureScript 캐시
    private CreatureScript creatureScript;
    //상태 머신 시작
    public string StateMachineEnterTrigger;
    //상태 머신 끝
    public string StateMachineExitTrigger;
    //상태 진입
    public string StateEnterTrigger;
    //상태 탈출
    public string StateExitTrigger;

    //상태진입
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // This local hides the field of the same name; GetCreatureScript still fills the field.
        var creatureScript = GetCreatureScript(animator);
        if (creatureScript != null && !string.IsNullOrEmpty(StateEnterTrigger))
        {
            creatureScript.OnStateEnter(StateEnterTrigger);
        }
    }

    //상태 완료
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var creatureScript = GetCreatureScript(animator);
        if (creatureScript != null && !string.IsNullOrEmpty(StateExitTrigger))
        {
            creatureScript.OnStateExit(StateExitTrigger);
        }
    }

    //상태 머신 진입
    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        var creatureScript = GetCreatureScript(animator);
        if (creatureScript != null && !string.IsNullOrEmpty(StateMachineEnterTrigger))
        {
            creatureScript.OnStateMachineEnter(StateMachineEnterTrigger);
        }
    }

    //상태 머신 종료
    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        var creatureScript = GetCreatureScript(animator);
        if (creatureScript != null && !string.IsNullOrEmpty(StateMachineExitTrigger))
        {
            creatureScript.OnStateMachineExit(StateMachineExitTrigger);
        }
    }

    //캐시처리 하지만
    //결국 캐시관련 분기문 실행
    CreatureScript GetCreatureScript(Animator animator)
    {
        // Unity's bool check treats a destroyed component as missing, so the lookup repeats until
        // one is found, and on an object without CreatureScript it runs on every callback.
        if (!creatureScript)
            creatureScript = animator.GetComponent<CreatureScript>();
        return creatureScript;
    }
}
