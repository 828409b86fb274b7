/*
 * Relays animator callbacks (animation events, state and state-machine enter and exit, IK) to the
 * AnimatedRepresentation passed to SetRepresentation, dropping each callback while none is set. It
 * also exposes effect anchor transforms and turns the wielded weapon toward an aim position.
 */
using UnityEngine;

public class CreatureScript : MonoBehaviour
{
    private AnimatedRepresentation Representation;
    protected Animator Animator;

    // In-game object this creature is currently wielding, if any.
    public GameObject WeaponGo;

    // Spots where visual effects start. For the sake of sanity, use these.
    public Transform AboveHeadPoint;
    public Transform AimPoint;
    public Transform ArmPoint;
    public Transform BarPoint;
    public Transform ProjectilePoint;
    public Transform WeaponPoint;

    private void Start()
    {
        Animator = GetComponent<Animator>();
    }

    public void SetRepresentation(AnimatedRepresentation representation)
    {
        Representation = representation;
    }

    public void Aim(Vector3 AimPosition)
    {
        // With no weapon assigned the call has no effect; Vector3.up as the up hint keeps the
        // weapon upright while it turns.
        if(WeaponGo != null)
        {
            // Rotate the relevant object to face this position.
            WeaponGo.transform.LookAt(AimPosition, Vector3.up);
        }
    }

    /// <summary>
    /// The AnimationEvent is passed on unchanged, so the representation sees its parameters as
    /// authored.
    /// </summary>
    public void HandleAnimationEvent(AnimationEvent animationEvent)
    {
        if(Representation != null)
        {
            Representation.OnAnimationEvent(animationEvent);
        }
    }

    public void OnStateEnter(string name)
    {
        if(Representation != null)
        {
            Representation.OnStateEnter(name);
        }
    }

    public void OnStateExit(string name)
    {
        if(Representation != null)
        {
            Representation.OnStateExit(name);
        }
    }

    public void OnStateMachineEnter(string name)
    {
        if(Representation != null)
        {
            Representation.OnStateMachineEnter(name);
        }
    }

    public void OnStateMachineExit(string name)
    {
        if(Representation != null)
        {
            Representation.OnStateMachineExit(name);
        }
    }

    /// <summary>
    /// Unity calls this during the animator's IK pass when IK is enabled on a layer; the work is
    /// left to the representation.
    /// </summary>
    void OnAnimatorIK()
    {
        if(Representation != null)
        {
            Representation.OnAnimatorIK();
        }
    }
}
