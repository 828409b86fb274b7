/// <summary>
/// Fires a tiny missile that explodes at the target's position.
/// </summary>
public class TinyMissileAbility : SimpleBattleAbility
{
    /// <summary>
    /// Static and shared by all instances; unlike the dynamite stick, no explosion template is
    /// kept.
    /// </summary>
    static ProjectileTemplate Template = ProjectileDatabase.TinyMissile;

    public TinyMissileAbility(string name, int cooldownInMs, int charges) : base(name, cooldownInMs, charges)
    {
    }

    /// <summary>
    /// A missing or dead target falls back to GetTarget; if none is living, nothing animates, but
    /// true is still returned.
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
        // Plays the auto-attack animation, not ATTACK_ABILITY.
        return CreatureAnimationState.AUTO_ATTACK;
    }

    protected override void OnFireAnimationEvent()
    {
        // There is no multiplier field: the scale is DamageSpread times TryCrit, so a spread of
        // 0.9 with a TryCrit result of 1 gives a scale of 0.9.
        Projectile = Battle.SpawnTinyMissile(Originator, Originator.Representation.GetPosition(BodyPoint.PROJECTILE), Target.Position, DamageType.PHYSICAL,
            Originator.GetAttackPower(DamageType.PHYSICAL), Battle.DamageSpread() * Originator.TryCrit(), Originator.GetFaction(), Template);
        CompletionDelayInMs = SPEED_500;
        SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(Template);
    }
}
