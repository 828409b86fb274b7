/*
 * Drives a creature's movement through its Animator instead of moving its transform directly.
 * MoveTo starts the walk animation, sets its speed parameter and faces the target. Tick counts the
 * move time down, copying the game object's position back into the creature until the time runs
 * out and the stop trigger is sent. Tick also attaches a spawned weapon to the right-hand bone on
 * the first tick that bone can be found. After AimTowards has been called, Tick keeps pointing
 * that weapon at the aim target.
 */
using UnityEngine;

public class AnimatedMovementExperiment : MovementInterface
{
    private Creature Creature;
    private Vector3 StartPosition;
    private Vector3 TargetPosition;
    private bool IsMoving;
    private int MillisecondsLeftToReachTarget;
    private int OriginalMillisecondsLeftToReachTarget;
    private bool HasWeapon;
    private GameObject WeaponGo;
    private Vector3 AimTarget;
    private bool IsAiming;

    public AnimatedMovementExperiment(Creature creature)
    {
        Creature = creature;
    }

    public override void Tick(int milliSeconds)
    {
        if (!HasWeapon)
        {
            // The bone lookup is retried on every Tick until the path resolves. Setting HasWeapon
            // afterwards stops further attempts, so the weapon is spawned at most once.
            Transform hand = Creature.Go.transform.Find(
                              "Spine_FK_00_jnt/Spine_FK_01_jnt_1/Spine_FK_01_jnt/Spine_FK_02_jnt/Spine_FK_03_jnt/R_FK_Collar_jnt/R_FK_Shoulder_jnt/R_FK_Elbow_jnt/R_FK_Hand_jnt/R_FK_Finger_Middle_Middle_jnt");
            if (hand)
            {
                WeaponGo = ResourceManager.Instance.SpawnResource("Prefabs/Battle/Weapons/RangedWeapon1");

                var creatureScript = Creature.Go.GetComponent<CreatureScript>();
                creatureScript.WeaponGo = WeaponGo;

                // The weapon is placed half a unit along world x from the hand and only then
                // parented, so it keeps that offset while following the hand.
                var weaponOffset = new Vector3(0.5f, 0f, 0f);
                WeaponGo.transform.position = hand.position + weaponOffset;
                WeaponGo.transform.parent = hand;
                HasWeapon = true;
            }
        }

        if (WeaponGo && IsAiming)
        {
            WeaponGo.transform.LookAt(AimTarget);
            // Rotate works in the weapon's own space and is applied after a fresh LookAt on each
            // tick, so the -90 degree turn never accumulates.
            WeaponGo.transform.Rotate(Vector3.right, -90f);
        }

        if (IsMoving)
        {
            // Creature.Position is refreshed from the game object on every moving tick; the timer
            // only decides when the stop trigger is sent. For a 1000 ms move with 16 ms ticks, the
            // stop fires on the 63rd tick (1000 - 63 * 16 = -8).
            MillisecondsLeftToReachTarget -= milliSeconds;
            if (MillisecondsLeftToReachTarget <= 0)
            {
                if (Creature.Go)
                    Creature.Position = Creature.Go.transform.position;
                IsMoving = false;
                if (Creature.Go)
                    GetAnimator().SetTrigger("StopWalkTrigger");
            }
            if (Creature.Go)
                Creature.Position = Creature.Go.transform.position;
        }
    }

    public override void MoveTo(Vector3 position, int milliSeconds, string variant)
    {
        IsMoving = true;
        TargetPosition = position;
        StartPosition = Creature.Position;
        MillisecondsLeftToReachTarget = milliSeconds;
        OriginalMillisecondsLeftToReachTarget = milliSeconds;
        GetAnimator().SetTrigger("StartWalkTrigger");
        // The MovementSpeed parameter is the creature's speed divided by a fixed divisor; a speed
        // of 5.493 gives exactly 1.
        GetAnimator().SetFloat("MovementSpeed", Creature.GetMovementSpeed() / 5.493f);
        Creature.Go.transform.LookAt(position);
    }

    public override void AimTowards(Vector3 position, int milliSeconds)
    {
        AimTarget = position;
        IsAiming = true;
    }

    public override void Strike(int milliSeconds, string variant)
    {
        if (GetAnimator())
            GetAnimator().SetTrigger("SingleShotTrigger");
    }
    
    public override void StartBurst(int milliSeconds, string variant)
    {
    }
    
    public override void StopBurst(int milliSeconds, string variant)
    {
    }

    private Animator GetAnimator()
    {
        // Taken from the creature's root object on each call rather than cached.
        return Creature.Go.GetComponent<Animator>();
    }
}
