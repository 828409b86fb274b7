/// <summary>
/// Releases a spirit animal that strikes every enemy, then heals the heroes by a part of the damage it dealt.
/// </summary>
public class SpiritAnimalAbility : SimpleBattleAbility
{
    float DamageMultiplier;
    float HealingMultiplier;

    public SpiritAnimalAbility(string name, int cooldownInMs, int charges, float damageMultiplier, float healingMultiplier) : base(name, cooldownInMs, charges)
    {
        DamageMultiplier = damageMultiplier;
        HealingMultiplier = healingMultiplier;
    }

    /// <summary>
    /// No target lookup or death check: the passed target, null included, goes into the context and
    /// the animation always starts.
    /// </summary>
    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        SetContext(originator, battle, target);
        SetState(STATE_ANIMATE);
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        // No target position and no DamageSpread are used, so the scale is DamageMultiplier times
        // TryCrit alone; a multiplier of 1.2 with a TryCrit result of 1 stays 1.2.
        // HealingMultiplier is passed on unchanged.
        Projectile = Battle.SpawnSpiritAnimal(Originator, Originator.Representation.GetPosition(BodyPoint.PROJECTILE), DamageType.TECHNOLOGICAL,
            Originator.GetAttackPower(DamageType.TECHNOLOGICAL), DamageMultiplier * Originator.TryCrit(), HealingMultiplier, null);
        CompletionDelayInMs = SPEED_500;
        SetState(STATE_COMPLETE);
    }

    /// <summary>
    /// Lists no assets, unlike the projectile abilities.
    /// </summary>
    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
