/// <summary>
/// Heals the targeted or most wounded hero based on technological power and grants one of its resource.
/// </summary>
public class DreamcatcherAbility : SimpleBattleAbility
{
    float HealingPerScience;

    public DreamcatcherAbility(string name, int cooldownInMs, int charges, float healingPerScience) : base(name, cooldownInMs, charges)
    {
        HealingPerScience = healingPerScience;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // The passed target is ignored and the battle's hero target is preferred. Unlike some
        // other abilities here, it is not cleared afterwards.
        Creature attackTarget = battle.GetHeroTarget();

        if (attackTarget == null)
        {
            // The fallback runs only when there is no hero target at all. A dead hero target is
            // not replaced and leads to the false return below.
            attackTarget = CreatureSearch.GetMostWounded(CreatureSearch.GetLivingHeroes(battle));
        }
        // The context is set even when no usable target was found.
        SetContext(originator, battle, attackTarget);

        if (attackTarget != null && !attackTarget.IsDead)
        {
            originator.TurnTo(attackTarget.Position);
            SetState((int)AutoAttackAnimationPhase.ANIMATION);
            return true;
        }

        // False is returned when no living target exists, in contrast to abilities that always
        // return true.
        return false;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        float damage = Originator.GetAttackPower(DamageType.TECHNOLOGICAL);
        // The heal is technological attack power times HealingPerScience with no spread or crit,
        // for example 50 × 0.8 = 40.
        Target.Heal(damage * HealingPerScience);
        // One unit of the healed creature's own GeneratedResource is granted.
        Battle.AddResource(Target.GeneratedResource, 1);

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {

    }
}
