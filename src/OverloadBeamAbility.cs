/// <summary>
/// Beam attack whose damage grows with the battle's resource count. Start retargets when needed,
/// turns and aims the originator at the target, and animates only for a living target. On the fire
/// event an instant laser bullet with a 1600 ms delay from origin carries the damage, and
/// completion counts down 2000 ms once that projectile is gone.
/// </summary>
public class OverloadBeamAbility : SimpleBattleAbility
{
    private float DamageMultiplier;
    private float ResourceDamageMultiplier;

    public OverloadBeamAbility(
        string name,
        int cooldownInMs,
        int charges,
        float BaseDamageMultiplier,
        float resourceDamageMultiplier) : base(name, cooldownInMs, charges)
    {
        this.DamageMultiplier = BaseDamageMultiplier;
        this.ResourceDamageMultiplier = resourceDamageMultiplier;
    }

    static ProjectileTemplate Template = ProjectileDatabase.OverloadBeam;

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        if (target == null || target.IsDead)
        {
            target = this.GetTarget(originator, battle);
        }

        this.SetContext(originator, battle, target);

        // NOTE: This fixes the beam fire direction issue.
        if (target != null)
        {
            // Facing and aim are set here, before the animation starts, even when the target is
            // already dead.
            this.Originator.TurnTo(target.PositionToAimAt);
            this.Originator.AimAt(target.PositionToAimAt, /*delay:*/ 0);
        }

        if (target != null && !target.IsDead)
        {
            this.SetState(STATE_ANIMATE);
        }

        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.AUTO_ATTACK;
    }

    protected override void OnFireAnimationEvent()
    {
        int resourceCount = this.Battle.GetResourceCount();
        // The multiplier is read at fire time: a base of 1.5, a resource multiplier of 0.25 and 4
        // resources give 1.5 + 0.25 × 4 = 2.5, which is then scaled by the damage spread and the
        // crit roll.
        this.Projectile = this.Battle.SpawnInstantBullet(this.Originator, this.Target, DamageType.TECHNOLOGICAL, SecondaryDamageType.LASER,
            this.Originator.GetAttackPower(DamageType.TECHNOLOGICAL),
            /*delayFromOrigin:*/ 1600,
            (this.DamageMultiplier + this.ResourceDamageMultiplier * resourceCount) * Battle.DamageSpread() * this.Originator.TryCrit(), Template);

        this.CompletionDelayInMs = SPEED_2000;
        this.SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(Template);
    }
}
