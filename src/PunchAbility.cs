/*
 * Melee ability that runs its own movement and state handling in place of the base animation loop.
 * Start walks the originator up to the target (STATE_INIT). The MoveEnd event starts the attack
 * animation (STATE_ANIMATE), Tick waits for that animation and strikes (STATE_FIRE), and the Fire
 * event lands the hit (STATE_COMPLETE). Once the projectile is gone and 1000 ms have passed, Tick
 * walks the originator back (STATE_FINISHED), and the next MoveEnd ends the ability. This class
 * writes states straight to State, so the base entry and exit actions run only when Complete calls
 * Stop.
 */
using UnityEngine;

public class PunchAbility : SimpleBattleAbility
{
    private int delay;
    private CreatureAnimationState TargetAnimationState;
    private ProjectileTemplate ProjectileTemplate;
    private float DamageMultiplier;
    private float StunProbability;

    private ProjectileTemplate ExplosionTemplate = ProjectileDatabase.Explosion;

    public PunchAbility(
        string name,
        int cooldownInMs,
        int charges,
        float damageMultiplier,
        float stunProbability,
        CreatureAnimationState targetAnimationState,
        ProjectileTemplate template = null) : base(name, cooldownInMs, charges)
    {
        this.TargetAnimationState = targetAnimationState;
        this.ProjectileTemplate = template;
        this.DamageMultiplier = damageMultiplier;
        this.StunProbability = stunProbability;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        SetContext(originator, battle, target);
        DoAutoAttack(battle, originator, target);
        return true;
    }

    private void DoAutoAttack(Battle battle, Creature attacker, Creature autoAttackTarget)
    {
        // With no living target the method returns before marking the ability active or moving the
        // originator.
        if (autoAttackTarget == null || autoAttackTarget.IsDead)
        {
            return;
        }

        this.Projectile = null;
        this.IsActive = true;
        this.State = STATE_INIT;

        // The stop distance is the sum of both creatures' status effect scales on x, so larger
        // creatures stop farther apart.
        MoveIntoRange(this.Target.Position, this.Originator.Representation.GetStatusEffectScale().x + this.Target.Representation.GetStatusEffectScale().x);
    }

    private void MoveIntoRange(Vector3 targetPosition, float minDistance = 0.3f)
    {
        float distance = Vector3.Distance(this.Originator.Position, targetPosition);

        if (distance > minDistance)
        {
            // The destination is pulled back toward the originator by minDistance: from (0,0,0)
            // toward a target at (5,0,0) with minDistance 1, the originator moves to (4,0,0) at
            // speed 200.
            targetPosition = targetPosition + (this.Originator.Position - targetPosition).normalized * minDistance;
            Originator.MoveTo(targetPosition, /*speed:*/ 200, null);
        }
        else
        {
            Originator.MoveTo(targetPosition, 0, null);
        }
    }

    public override bool Tick(Creature originator, Battle battle, int milliseconds)
    {
        // This method does not call base.Tick, so the base LoopAction and the cooldown reduction
        // step do not run for this ability.
        if (this.IsActive)
        {
            switch (this.State)
            {
                case STATE_ANIMATE:
                    if (originator.IsInAnimationState(this.TargetAnimationState))
                    {
                        this.State = STATE_FIRE;
                        this.Originator.StrikeSlashFire();
                    }
                    break;

                case STATE_COMPLETE:
                    // The 1000 ms delay set by FireProjectile counts down only after the melee
                    // projectile is gone. The return trip uses minDistance 0, so the originator
                    // ends exactly on its spawn position.
                    if (this.Projectile == null || this.Projectile.IsDead)
                    {
                        this.delay -= milliseconds;
                        if (this.delay <= 0)
                        {
                            this.State = STATE_FINISHED;
                            this.MoveIntoRange(this.Originator.SpawnPosition, /*minDistance:*/ 0);
                        }
                    }
                    break;
            }
        }

        return this.IsActive;
    }

    public override bool IsReady(Battle battle)
    {
        // The ability is also unavailable during tutorial step 2.
        return base.IsReady(battle) && !battle.IsInTutorialStep(2);
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return this.TargetAnimationState;
    }

    // Handle animation events (like when the first hit lands)
    public override void HandleAnimationEvent(AnimationEvent animationEvent)
    {
        switch (animationEvent.stringParameter)
        {
            case "MoveEnd":
                // MoveEnd ends both trips. In STATE_INIT it starts the attack animation, and in
                // STATE_FINISHED it restores idle and completes.
                if (this.State == STATE_INIT)
                {
                    this.Originator.Representation.SetTargetAnimationState(this.TargetAnimationState);
                    this.State = STATE_ANIMATE;
                }
                if (this.State == STATE_FINISHED)
                {
                    this.Originator.Representation.SetTargetAnimationState(CreatureAnimationState.IDLE);
                    this.IsActive = false;
                    this.Complete();
                }
                break;

            case "Fire":
                if (this.State == STATE_FIRE)
                {
                    this.Originator.TurnTo(this.Target.PositionToAimAt);
                    this.Originator.AimAt(this.Target.PositionToAimAt, 0);

                    FireProjectile();
                }
                break;

            case "AnimationFail":
                this.Complete();
                break;
        }
    }

    private void FireProjectile()
    {
        // The state changes first, so a repeated Fire event cannot spawn a second hit.
        this.State = STATE_COMPLETE;

        Creature creature = this.Originator;
        Battle battle = this.Battle;
        Creature enemy = this.Target;

        WeaponType type = creature.GetWeaponType();
        DamageType damageType = creature.GetMainDamageType();

        float force = creature.GetAutoAttackDamage(damageType);
        // Spread, crit and DamageMultiplier scale the originator's auto-attack damage for its main
        // damage type.
        float damageMultiplier = Battle.DamageSpread() * creature.TryCrit() * DamageMultiplier;
        this.Projectile = battle.SpawnMeleeAttack(creature, enemy, damageType, force, /*delayFromOrigin:*/ 0, damageMultiplier, this.ProjectileTemplate);

        // Stun chance: with StunProbability 0.3, about 30% of hits disable the target until its
        // Turn + 2.
        if (Random.value < this.StunProbability)
        {
            this.Battle.AddStatusEffect(this.Target,
                new TurnsStatsStatusEffect(new Stats().
                    Set(Stat.DISABLED, 1), this.Target.Turn + 2),
                    StatusEffectType.DISABLED, VisualStatusEffectType.DISABLED);
        }

        // This explosion has zero force and zero variation, and uses the explosion template with a
        // 1000 ms delay.
        Battle.SpawnExplosion(this.Originator, this.Target.PositionToAimAt, 1.0f, DamageType.PHYSICAL, /*force*/ 0, /*variation*/ 0, /*delayFromOrigin:*/ 1000, this.Originator.GetFaction(), this.ExplosionTemplate);

        this.delay = 1000;
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(this.ProjectileTemplate);
        assetBundles.AddRequiredAssetBundles(this.ExplosionTemplate);
    }
}
