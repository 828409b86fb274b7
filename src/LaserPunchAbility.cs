/// <summary>
/// Deals Damage and has a 20% chance to apply a Burning effect on hit.
/// </summary>
public class LaserPunchAbility : SimpleBattleAbility
{
    /// <summary>
    /// DamageMultiplier scales the instant hit, while LaserDamageMultiplier scales the optional
    /// burn rate.
    /// </summary>
    float DamageMultiplier;
    float LaserDamageMultiplier;
    int DurationInMs;

    public LaserPunchAbility(string name, int cooldownInMs, int charges, float damageMultiplier, float laserDamageMultiplier, int durationInMs) : base(name, cooldownInMs, charges)
    {
        DamageMultiplier = damageMultiplier;
        LaserDamageMultiplier = laserDamageMultiplier;
        DurationInMs = durationInMs;
    }

    static ProjectileTemplate Template = ProjectileDatabase.ChargedShot;

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        if ((target == null || target.IsDead) )
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);
        // The caster turns and aims whenever a target exists, even a dead one; only the animation
        // requires a living target.
        if (target != null)
        {
            originator.TurnTo(target.PositionToAimAt);
            originator.AimAt(target.PositionToAimAt, 0);
        }
        if (target != null && !target.IsDead)
        {
            // Here IsActive is set in Start, whereas several other abilities set it when the
            // effect fires.
            IsActive = true;
            SetState((int)AutoAttackAnimationPhase.ANIMATION);
        }
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.AUTO_ATTACK;
    }
 
    protected override void OnFireAnimationEvent()
    {
        // An instant technological laser bullet is spawned and kept in Projectile. Its multiplier
        // argument is DamageMultiplier × spread × crit.
        Projectile = Battle.SpawnInstantBullet(Originator, Target, DamageType.TECHNOLOGICAL, SecondaryDamageType.LASER, Originator.GetAttackPower(DamageType.TECHNOLOGICAL), 1100, DamageMultiplier * Battle.DamageSpread() * Originator.TryCrit(), Template);
        
        // The burn chance is a separate roll made after the bullet spawns, so about one cast in
        // five adds it regardless of the hit.
        if (UnityEngine.Random.value < 0.2f)
        {
            // The burn rate is technological power × -LaserDamageMultiplier, not divided by the
            // duration as Ignite's is. For example, 40 × 0.25 gives -10.
            Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats()
                .Set(Stat.HITPOINT_REGENERATION, Originator.GetAttackPower(DamageType.TECHNOLOGICAL) * -LaserDamageMultiplier), DurationInMs), StatusEffectType.BURNING, VisualStatusEffectType.BURNING);
        }

        // The completion delay is set before the ability returns to READY.
        CompletionDelayInMs = SPEED_1500;

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(Template);
    }
}
