/// <summary>
/// Throws a small dynamite stick that explodes at the target's position.
/// </summary>
public class SmallDynamiteStickAbility : SimpleBattleAbility
{
    /// <summary>
    /// Static, so all instances share both templates: the thrown projectile and the explosion, both
    /// handed to SpawnBomb and both reported in GetRequiredAssetBundles.
    /// </summary>
    static ProjectileTemplate Template = ProjectileDatabase.SmallDynamiteStick;
    static ProjectileTemplate ExplosionTemplate = ProjectileDatabase.Explosion;

    float DamageMultiplier;

    public SmallDynamiteStickAbility(string name, int cooldownInMs, int charges, float damageMultiplier) : base(name, cooldownInMs, charges)
    {
        DamageMultiplier = damageMultiplier;
    }

    /// <summary>
    /// A missing or dead target is swapped for GetTarget's pick; if that is also null or dead, the
    /// context is still set but no animation state is entered, and true is returned regardless.
    /// </summary>
    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        if (target == null || target.IsDead)
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);

        if (target != null && !target.IsDead)
        {
            SetState(STATE_ANIMATE);
        }
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        // Target.Position is read at the fire event, not at Start. For example, with a multiplier
        // of 1.5, a DamageSpread of 0.9 and a TryCrit result of 2, the scale is 2.7.
        Projectile = Battle.SpawnBomb(Originator, Originator.Representation.GetPosition(BodyPoint.PROJECTILE), Target.Position, DamageType.PHYSICAL,
            Originator.GetAttackPower(DamageType.PHYSICAL), DamageMultiplier * Battle.DamageSpread() * Originator.TryCrit(), Originator.GetFaction(), Template, ExplosionTemplate);
        CompletionDelayInMs = SPEED_500;
        SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(Template);
        assetBundles.AddRequiredAssetBundles(ExplosionTemplate);
    }
}
