/*
 * Stateless entry points: one forwards a string payload to BattleLogic.Instance, and the other
 * destroys this GameObject together with its children.
 */
using UnityEngine;

public class TriggerAnimationEvent : MonoBehaviour {
    public void TriggerEvent(string payload)
    {
        BattleLogic.Instance.AnimationEventTrigger(payload);
    }

    public void DestroySelf() //Used in death effect for destroying effect and all childs after the animation is complete
    {
        Destroy(gameObject);
    }
}
