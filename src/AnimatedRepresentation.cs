/*
 * Shows a battle creature as a spawned prefab whose Animator is driven by integer, bool and
 * trigger parameters, and reports progress back to the Creature as AnimationEvent objects. Callers
 * issue commands such as MoveTo, Strike and SetTargetAnimationState. Tick counts down millisecond
 * timers for moving, firing, dying and state changes, and raises a substitute event when a timer
 * expires before the animator reports. Animator state-machine callbacks arrive as space-separated
 * strings that HandleTrigger parses. A screen-space info window holds health and time bars and
 * follows the creature through the battle camera's viewport. Die, Remove and Revive manage object
 * lifetime, and Revive rebuilds everything at the spawn position.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatedRepresentation : RepresentationInterface
{
    /// <summary>
    /// Sizes are in viewport units (fractions of the screen) and become the anchor span of the info
    /// window in UpdateBarPosition.
    /// </summary>
    private const float BAR_HEIGHT = 0.04f;
    private const float BAR_WIDTH = 0.16f;
    /// <summary>
    /// Each timeout is counted down in Tick. Ten seconds after Die the creature is removed. Ten
    /// seconds without an animator report, a pending Fire or state change falls back to a synthetic
    /// event.
    /// </summary>
    private const int DEATH_ANIMATION_DURATION_IN_MS = 10000;
    private const int FIRE_TIMEOUT_IN_MS = 10000;
    private const int ANIMATION_STATE_TIMEOUT_IN_MS = 10000;

    private Creature Creature;
    private BattleWeapon Weapon;

    protected string PrefabName;

    protected Vector3 Position;
    /// <summary>
    /// Fixed at construction; Revive moves Position back to it before respawning.
    /// </summary>
    protected Vector3 SpawnPosition;

    protected GameObject Go;
    protected GameObject WeaponGo;
    protected Animator Animator;
    protected Transform AboveHeadPoint;
    protected Transform AimPoint;
    protected Transform ArmPoint;
    protected Transform BarPoint;
    protected Transform ProjectilePoint;
    protected Transform WeaponPoint;
    protected GameObject InfoWindow;
    protected HealthbarScript HealthbarScript;
    protected HealthbarScript TimebarScript;
    protected CreatureScript CreatureScript;

    /// <summary>
    /// Holds one entry per active tint, and duplicates are allowed. RemoveTint removes only the
    /// first matching entry, so a color added twice must be removed twice.
    /// </summary>
    private readonly List<Color> Colors = new List<Color>();
    /// <summary>
    /// These default offsets apply only when the prefab supplies no bar point; SpawnGo zeroes both
    /// when it does.
    /// </summary>
    private Vector3 BarWorldOffset = Vector3.up * 1.8f;
    private Vector3 BarCanvasOffset = Vector3.up * 0.08f;
    private Vector3 LastBarPosition = Vector3.right * -1;

    protected bool IsMoving;
    protected int MillisecondsLeftToReachTarget;
    protected Vector3 TargetPosition;

    protected bool IsAiming;
    protected Vector3 AimPosition;

    /// <summary>
    /// Speed values keyed by the same resource path passed as PrefabName; GetSpeed returns 1 for
    /// any path not listed.
    /// </summary>
    protected static Dictionary<string, float> NameToSpeed = new Dictionary<string, float>
    {
        { "Prefabs/Battle/Creatures/ArtilleryBotA", 0.39600003f },
        { "Prefabs/Battle/Creatures/ArtilleryBotA_R1", 0.39600003f },
        { "Prefabs/Battle/Creatures/ArtilleryBotA_R2", 0.90000004f },
        { "Prefabs/Battle/Creatures/ArtilleryBotA_R3", 1.5f },
        { "Prefabs/Battle/Creatures/ArtilleryBotA_R4", 1.2f },
        { "Prefabs/Battle/Heroes/RobotKyle", 1.831f },
    };

    protected bool IsDying;
    protected int TimeLeftToDie;

    protected bool IsFiring;
    protected int MillisecondsLeftToFireTimeout;

    protected bool IsRemoved;

    public AnimatedRepresentation(string prefabName, Vector3 position)
    {
        PrefabName = prefabName;
        Position = position;
        SpawnPosition = position;

        Spawn();
    }

    private bool IsChangingAnimationState;
    /// <summary>
    /// Holds the state last reported by the animator through an "AnimationState N" trigger, and
    /// negative values get special handling. TargetAnimationState is the state most recently
    /// requested.
    /// </summary>
    private int animationState;

    private int AnimationState
    {
        get { return animationState; }
        set { animationState = value; }
    }

    private int TargetAnimationState;
    private int MillisecondsLeftToAnimationStateTimeout;

    private static float GetSpeed(string prefabName)
    {
        float speed;
        return NameToSpeed.TryGetValue(prefabName, out speed) ? speed : 1;
    }

    public override void SetCreature(Creature creature)
    {
        Creature = creature;
    }

    public override void Tick(int milliSeconds)
    {
        // While dying, movement, aiming, firing and state timers all stop advancing. The test is
        // strictly below zero, so a countdown landing exactly on 0 waits one more tick before
        // Creature.Remove.
        if (IsDying)
        {
            TimeLeftToDie -= milliSeconds;

            if (TimeLeftToDie < 0)
                Creature.Remove();
        }
        else
        {
            if (IsMoving)
            {
                // Re-facing on every tick keeps the creature pointed at the target while the
                // animation moves it.
                TurnTo(TargetPosition);
                float distance = Vector3.Distance(TargetPosition, Position);
                MillisecondsLeftToReachTarget -= milliSeconds;

                // A move ends on either timeout or proximity. Distance uses Position as stored on
                // the previous tick, so a creature 0.4 units short finishes early and snaps onto
                // TargetPosition.
                if (MillisecondsLeftToReachTarget <= 0 || distance < 0.5f)
                {
                    IsMoving = false;
                    SetTargetAnimationState(CreatureAnimationState.IDLE);
                    OnAnimationEvent(GenerateAnimationEvent("MoveEnd"));

                    Go.transform.position = TargetPosition;
                }

                if (Go != null)
                {
                    // Position follows the game object, including the snap just applied, and the
                    // bar is moved with it.
                    Position = Go.transform.position;
                    UpdateBarPosition();
                }
            }

            if (IsAiming && WeaponGo != null)
                WeaponGo.transform.LookAt(AimPosition, Vector3.up);

            // If the animator never reports Fire within the timeout, a synthetic Fire event is
            // sent so the Creature still receives one. OnAnimationEvent also clears IsFiring.
            if (IsFiring)
            {
                MillisecondsLeftToFireTimeout -= milliSeconds;
                if (MillisecondsLeftToFireTimeout <= 0)
                {
                    IsFiring = false;

                    OnAnimationEvent(GenerateAnimationEvent("Fire"));

                    if (GetAnimator() != null)
                        GetAnimator().ResetTrigger("Fire");
                }
            }

            if (IsChangingAnimationState)
            {
                MillisecondsLeftToAnimationStateTimeout -= milliSeconds;
                if (MillisecondsLeftToAnimationStateTimeout <= 0)
                {
                    IsChangingAnimationState = false;
                    // After the timeout, a non-negative reported state that differs from the
                    // target becomes the new target and AnimationFail is raised. Example: target
                    // WALK while the animator still reports IDLE gives the IDLE target. Because
                    // that target then equals AnimationState, the timer is not restarted; only the
                    // animator's TargetState parameter is rewritten.
                    if (AnimationState >= 0 && AnimationState != TargetAnimationState)
                    {
                        SetTargetAnimationState((CreatureAnimationState) AnimationState);
                        OnAnimationEvent(GenerateAnimationEvent("AnimationFail"));
                    }
                }
            }
        }
    }

    public override void VisualTick(float seconds)
    {
    }

    public override void OnUpdateCamera()
    {
        UpdateBarPosition();
    }

    public override void MoveTo(Vector3 position, int milliSeconds, string variant)
    {
        if (!Go)
            return;

        float distance = Vector3.Distance(Position, position);
        // Durations under 10 ms count as instant: the creature is placed at the target, set to
        // IDLE and MoveEnd is raised at once without entering the moving state.
        if (milliSeconds < 10)
        {
            TargetPosition = position;
            Go.transform.LookAt(position);
            Go.transform.position = position;
            Position = position;
            SetTargetAnimationState(CreatureAnimationState.IDLE);
            OnAnimationEvent(GenerateAnimationEvent("MoveEnd"));
            IsMoving = false;
        }
        else
        {
            IsMoving = true;
            TargetPosition = position;
            MillisecondsLeftToReachTarget = milliSeconds;
            // Speed is in world units per second. For example, 4 units over 2000 ms gives 4 / 2.0
            // = 2, which is passed unscaled as MovementSpeed.
            float speed = distance / (milliSeconds * 0.001f);

            TurnTo(position);
            SetTargetAnimationState(CreatureAnimationState.WALK);

            Animator animator = GetAnimator();
            if (animator)
                animator.SetFloat("MovementSpeed", speed);
        }
    }

    public override void ZapTo(Vector3 position)
    {
        if (Go)
        {
            Go.transform.position = position;
            Position = position;
        }
    }

    /// <summary>
    /// StopMoving works through the "Move" bool rather than TargetState, and clears IsMoving only
    /// when an animator is present.
    /// </summary>
    public override void StopMoving()
    {
        Animator animator = GetAnimator();
        if (animator)
        {
            animator.SetBool("Move", false);
            IsMoving = false;
        }
    }

    public override bool GetIsMoving()
    {
        return IsMoving;
    }

    public override void TurnTo(Vector3 position)
    {
        if (Go)
        {
            // The target's height is flattened to the creature's own, so LookAt only turns it
            // about the vertical axis.
            position.y = Go.transform.position.y;
            Go.transform.LookAt(position, Vector3.up);
        }
    }

    public override void AimTowards(Vector3 position, int milliSeconds)
    {
        IsAiming = true;
        AimPosition = position;
    }

    public override void StopAiming()
    {
        IsAiming = false;
        if (WeaponGo != null)
            WeaponGo.transform.localRotation = Quaternion.identity;
    }

    public override void SetTargetAnimationState(CreatureAnimationState targetState)
    {
        // The timeout is armed only when the request differs from the last reported state. The
        // TargetState parameter is written either way, so repeating a request re-sends it without
        // restarting the timer.
        if (AnimationState != (int) targetState)
        {
            IsChangingAnimationState = true;
            TargetAnimationState = (int) targetState;
            MillisecondsLeftToAnimationStateTimeout = ANIMATION_STATE_TIMEOUT_IN_MS;
        }

        if (GetAnimator())
            GetAnimator().SetInteger("TargetState", (int) targetState);
    }

    private int GetAnimationState()
    {
        return AnimationState;
    }

    public override bool IsInAnimationState(CreatureAnimationState state, bool exact)
    {
        // A non-exact check also succeeds for any requested state when the reported state is
        // negative and no change is pending. Example: reported -1 with nothing pending matches
        // WALK only when exact is false.
        return GetAnimationState() == (int) state ||
               !exact && (GetAnimationState() < 0 && !IsChangingAnimationState);
    }

    public override void OnHit()
    {
        if (GetAnimator())
            GetAnimator().SetTrigger("Hit");
    }

    public override void Strike(int milliSeconds, string variant)
    {
        // The Fire trigger is set here, and the firing flag is cleared by the animator's Fire
        // report or by the timeout in Tick.
        IsFiring = true;
        MillisecondsLeftToFireTimeout = FIRE_TIMEOUT_IN_MS;

        if (GetAnimator())
            GetAnimator().SetTrigger("Fire");
    }
    
    public override void StartBurst(int milliSeconds, string variant)
    {
    }
    
    public override void StopBurst(int milliSeconds, string variant)
    {
    }

    public override void SetHealth(float fraction)
    {
        if (HealthbarScript != null)
            HealthbarScript.SetFraction(fraction);
    }

    public override void SetTime(float fraction)
    {
        if (TimebarScript != null)
            TimebarScript.SetFraction(fraction);
    }

    public override Vector3 GetPosition(BodyPoint point)
    {
        switch (point)
        {
            case BodyPoint.AIM:
                return GetPositionToAimAt();
            case BodyPoint.ARM:
                return GetArmPosition();
            case BodyPoint.BAR:
                return GetBarPosition();
            case BodyPoint.FEET:
                // The FEET point sits 0.1 units above the base position.
                return GetPosition() + Vector3.up * 0.1f;
            case BodyPoint.HEAD:
                return GetAboveHeadPosition();
            case BodyPoint.NONE:
                return GetPosition();
            case BodyPoint.PROJECTILE:
                return GetProjectilePosition();
            case BodyPoint.WEAPON:
                Vector3 position;
                Quaternion orientation;
                GetWeaponPose(out position, out orientation);
                return position;
            default:
                return GetPosition();
        }
    }

    /// <summary>
    /// Every body point reports identity orientation; callers needing a weapon's rotation use
    /// GetWeaponPose.
    /// </summary>
    public override Quaternion GetOrientation(BodyPoint point)
    {
        return Quaternion.identity;
    }

    public override Vector3 GetPosition()
    {
        return Go ? Go.transform.position : Position;
    }

    public override Vector3 GetPositionToAimAt()
    {
        if (AimPoint)
            return AimPoint.position;

        // Without a prefab aim point, the target is 1.5 units above the base.
        return GetPosition() + Vector3.up * 1.5f;
    }

    public Vector3 GetAboveHeadPosition()
    {
        return AboveHeadPoint ? AboveHeadPoint.position : GetPosition();
    }

    public Vector3 GetArmPosition()
    {
        return ArmPoint ? ArmPoint.position : GetPosition();
    }

    public Vector3 GetBarPosition()
    {
        return BarPoint ? BarPoint.position : GetPosition();
    }

    public Vector3 GetProjectilePosition()
    {
        return ProjectilePoint ? ProjectilePoint.position : GetPosition();
    }

    public override Vector3 GetSpawnPosition()
    {
        return SpawnPosition;
    }

    public override Quaternion GetOrientation()
    {
        return Go ? Go.transform.rotation : Quaternion.identity;
    }

    public override void GetWeaponPose(out Vector3 position, out Quaternion orientation)
    {
        if (WeaponPoint)
        {
            position = WeaponPoint.position;
            orientation = WeaponPoint.rotation;
        }
        else
        {
            // Without a weapon point, the pose falls back to one unit above the base with the
            // body's rotation.
            position = GetPosition() + Vector3.up;
            orientation = GetOrientation();
        }
    }

    private Animator GetAnimator()
    {
        // The Animator is cached from the first one found in children. Unity's object test treats
        // a destroyed Animator as false, so after Remove and Spawn a fresh one is looked up.
        if (!Animator && Go)
            Animator = Go.GetComponentInChildren<Animator>();
        return Animator;
    }

    public override Vector3 GetStatusEffectScale()
    {
        return Creature.Template.StatusEffectScale;
    }

    protected virtual void Spawn()
    {
        SpawnGo();
        SpawnInfoWindow("Prefabs/Battle/UI/EnemyInfo");
    }

    protected void SpawnGo()
    {
        // The error is logged, but Go is still replaced by the new spawn.
        if (Go)
            Debug.LogError("Error. Unit was not dead when spawned.");

        Go = ResourceManager.Instance.SpawnResource(PrefabName);
        if (Go)
        {
            Go.transform.SetParent(BattleLogic.Instance.Holder);
            Go.transform.position = Position;
            // BarPoint defaults to the root transform and is replaced below only when the prefab's
            // script provides one.
            BarPoint = Go.transform;
            CreatureScript = Go.GetComponentInChildren<CreatureScript>();
            if (CreatureScript)
            {
                CreatureScript.SetRepresentation(this);
                AboveHeadPoint = CreatureScript.AboveHeadPoint;
                AimPoint = CreatureScript.AimPoint;
                ArmPoint = CreatureScript.ArmPoint;
                if (CreatureScript.BarPoint)
                {
                    BarPoint = CreatureScript.BarPoint;
                    BarWorldOffset = Vector3.zero;
                    BarCanvasOffset = Vector3.zero;
                }
                ProjectilePoint = CreatureScript.ProjectilePoint;
                WeaponPoint = CreatureScript.WeaponPoint;
            }
        }
        UpdateBarPosition();
    }

    public override void SetWeapon(BattleWeapon weapon)
    {
        Weapon = weapon;
        // Without a weapon point nothing is attached, but the weapon is still stored so Revive can
        // pass it again.
        if (WeaponPoint)
        {
            if (WeaponGo)
            {
                // Removing the old model restores ProjectilePoint, because it may have pointed
                // into the destroyed weapon.
                Object.Destroy(WeaponGo);
                WeaponGo = null;
                if (CreatureScript)
                    ProjectilePoint = CreatureScript.ProjectilePoint;
            }

            if (weapon != null)
            {
                // The animator's Weapon integer holds the weapon type, or -1 when unarmed.
                if (GetAnimator())
                    GetAnimator().SetInteger("Weapon", (int) weapon.GetWeaponType());

                // Only these three types get a model; any other type leaves WeaponGo null and
                // keeps the script's projectile point.
                switch (weapon.GetWeaponType())
                {
                    case WeaponType.HANDGUN:
                        WeaponGo = ResourceManager.Instance.SpawnResource("Prefabs/Battle/Weapons/Pistols/pistol_C");
                        break;
                    case WeaponType.SHOTGUN:
                        WeaponGo = ResourceManager.Instance.SpawnResource("Prefabs/Battle/Weapons/Shotguns/shotgun_A");
                        break;
                    case WeaponType.HUNTING_RIFLE:
                        WeaponGo = ResourceManager.Instance.SpawnResource("Prefabs/Battle/Weapons/Rifles/huntingRifle_A");
                        break;
                }

                if (WeaponGo)
                {
                    WeaponGo.transform.parent = WeaponPoint;
                    WeaponGo.transform.localPosition = Vector3.zero;
                    WeaponGo.transform.localRotation = Quaternion.identity;

                    // Only direct children of the weapon are checked. If several carry the tag,
                    // the last one wins.
                    foreach (Transform child in WeaponGo.transform)
                        if (child.gameObject.CompareTag("ProjectilePoint"))
                            ProjectilePoint = child;
                }
            }
            else
            {
                if (GetAnimator())
                    GetAnimator().SetInteger("Weapon", -1);

                if (CreatureScript)
                    ProjectilePoint = CreatureScript.ProjectilePoint;
            }
        }
    }

    protected void SpawnInfoWindow(string prefabName)
    {
        InfoWindow = ResourceManager.Instance.SpawnResource(prefabName);
        if (InfoWindow)
        {
            // The info prefab must have children named Healthbar and Timerbar carrying
            // HealthbarScript.
            HealthbarScript = InfoWindow.transform.Find("Healthbar").GetComponent<HealthbarScript>();
            TimebarScript = InfoWindow.transform.Find("Timerbar").GetComponent<HealthbarScript>();
            GameObject canvasRoot = UIManager.Instance.Find("BattleCanvas/Healthbars");
            // Passing false keeps the window's local layout instead of preserving its world
            // position under the canvas.
            InfoWindow.transform.SetParent(canvasRoot.transform, false);
            UpdateBarPosition();
        }
    }

    protected virtual void UpdateBarPosition()
    {
        if (!InfoWindow || !BarPoint)
            return;

        // The world point above the bar is projected to viewport space, and the canvas offset is
        // added there. The anchors then span BAR_WIDTH by BAR_HEIGHT around the pivot. Example:
        // pivot (0.5, 0) at viewport (0.4, 0.6) gives anchorMin (0.32, 0.6) and anchorMax (0.48,
        // 0.64).
        Vector3 vector = BattleLogic.Instance.BattleCamera.WorldToViewportPoint(GetBarPosition() + BarWorldOffset) + BarCanvasOffset;
        var rectTransform = InfoWindow.transform as RectTransform;
        var anchorMin = new Vector2(vector.x - rectTransform.pivot.x * BAR_WIDTH, vector.y - rectTransform.pivot.y * BAR_HEIGHT);
        var anchorMax = new Vector2(vector.x + (1f - rectTransform.pivot.x) * BAR_WIDTH, vector.y + (1f - rectTransform.pivot.y) * BAR_HEIGHT);
        rectTransform.anchorMin = anchorMin;
        rectTransform.anchorMax = anchorMax;
        LastBarPosition = anchorMin;
    }

    public override void Die()
    {
        // Repeated calls are ignored, so the death countdown starts only once.
        if (IsDying)
            return;

        IsDying = true;
        IsMoving = false;
        TimeLeftToDie = DEATH_ANIMATION_DURATION_IN_MS;

        if (Go)
        {
            if (GetAnimator())
                GetAnimator().SetBool("Dead", true);

            // Only the first collider found is disabled.
            Collider collider = Go.GetComponentInChildren<Collider>();
            if (collider)
                collider.enabled = false;
        }

        if (InfoWindow)
        {
            // The info window goes immediately, while Go stays for the death animation until
            // Tick's countdown removes the creature.
            Object.Destroy(InfoWindow);
            InfoWindow = null;
        }
    }

    public override void Remove()
    {
        if (IsRemoved)
            return;

        IsRemoved = true;

        if (Go)
        {
            Object.Destroy(Go);
            Go = null;
        }

        if (WeaponGo)
        {
            Object.Destroy(WeaponGo);
            WeaponGo = null;
        }

        if (InfoWindow)
        {
            Object.Destroy(InfoWindow);
            InfoWindow = null;
            HealthbarScript = null;
            TimebarScript = null;
        }
    }

    public override void Revive()
    {
        Position = SpawnPosition;
        // Remove must run before Spawn so SpawnGo finds Go empty. The weapon is re-attached to the
        // new objects, and the flags are reset last because Remove sets IsRemoved.
        Remove();
        Spawn();
        SetWeapon(Weapon);
        IsRemoved = false;
        IsDying = false;
        IsMoving = false;
        IsAiming = false;
    }

    public override void AddTint(Color color)
    {
        Colors.Add(color);
        UpdateTint();
    }

    public override void RemoveTint(Color color)
    {
        Colors.Remove(color);
        UpdateTint();
    }

    private void UpdateTint()
    {
        if (Go != null)
        {
            Color color;
            // With no tints the emission is black, which adds no glow.
            if (Colors.Count == 0)
            {
                color = Color.black;
            }
            else
            {
                // Each tint is weighted by 1/count, and the colour channels are halved while alpha
                // is kept. Example: red and blue average to (0.5, 0, 0.5, 1), then become (0.25,
                // 0, 0.25, 1).
                color = new Color(0, 0, 0, 0);
                float increment = 1f / Colors.Count;
                for (int i = 0; i < Colors.Count; i++)
                    color += Colors[i] * increment;
                color = new Color(color.r * 0.5f, color.g * 0.5f, color.b * 0.5f, color.a);
            }

            // Only the first renderer found in the hierarchy is tinted.
            Renderer renderer = Go.GetComponentInChildren<Renderer>();
            Material material = renderer.material;
            material.EnableKeyword("_EMISSION");
            material.SetColor("_EmissionColor", color);
            // Notifies global illumination that the emission changed so the glow is picked up.
            DynamicGI.UpdateMaterials(renderer);
        }
    }

    public override void SetBarWorldOffset(Vector3 offset)
    {
        BarWorldOffset = offset;
    }

    public override void SetBarCanvasOffset(Vector3 offset)
    {
        BarCanvasOffset = offset;
    }

    /// <summary>
    /// All four state-machine callbacks pass their string to HandleTrigger unchanged.
    /// </summary>
    public virtual void OnStateEnter(string trigger)
    {
        HandleTrigger(trigger);
    }

    public virtual void OnStateExit(string trigger)
    {
        HandleTrigger(trigger);
    }

    public virtual void OnStateMachineEnter(string trigger)
    {
        HandleTrigger(trigger);
    }

    public virtual void OnStateMachineExit(string trigger)
    {
        HandleTrigger(trigger);
    }

    public virtual void OnAnimatorIK()
    {
    }

    private void HandleTrigger(string trigger)
    {
        // Triggers use the form "Keyword argument". For example, "AnimationState 2" records state
        // 2 and ends a pending change whose target is 2.
        string[] parts = trigger.Split(' ');

        if (parts.Length > 0)
        {
            switch (parts[0])
            {
                case "AnimationState":
                    {
                        int animationState;
                        if (parts.Length >= 2 && int.TryParse(parts[1], out animationState))
                        {
                            // A negative reported state also becomes the target, so the pending
                            // change is cleared just below.
                            if (animationState < 0)
                                SetTargetAnimationState((CreatureAnimationState) animationState);

                            AnimationState = animationState;
                            if (TargetAnimationState == AnimationState)
                                IsChangingAnimationState = false;
                        }

                        // The game object is moved back to the stored Position, undoing any
                        // displacement the animation applied since it was last recorded.
                        if (Go)
                            Go.transform.position = Position;
                        break;
                    }

                case "Fire":
                    OnAnimationEvent(GenerateAnimationEvent("Fire"));
                    break;

                case "Reposition":
                case "Selector":
                {
                    if (Go)
                        Go.transform.position = Position;
                    break;
                }
            }
        }
    }

    public virtual void OnAnimationEvent(AnimationEvent Event)
    {
        // Clearing IsFiring here stops Tick's timeout from sending a second Fire for the same
        // strike.
        if (Event.stringParameter == "Fire")
        {
            IsFiring = false;
        }
        Creature.HandleAnimationEvent(Event);
    }
}
