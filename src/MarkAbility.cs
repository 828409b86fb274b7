/// <summary>
/// Marks the target for the duration; when used by heroes it also lowers the target's defense.
/// </summary>
public class MarkAbility : SimpleBattleAbility
{
    int Delay = 0;

    int DurationInMs;

    float DefensePenalty;

    public MarkAbility(string name, int cooldownInMs, int charges, int durationInMs, float defensePenalty) : base(name, cooldownInMs, charges)
    {
        DurationInMs = durationInMs;
        DefensePenalty = defensePenalty;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // The target is resolved again only when the passed one is missing or dead.
        if ((target == null || target.IsDead) )
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);

        // With no living target, no animation starts and nothing is marked, but true is returned.
        if (target != null && !target.IsDead)
        {
            SetState((int)AutoAttackAnimationPhase.ANIMATION);
        }
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.MARK;
    }

    protected override void OnFireAnimationEvent()
    {
        // When enemies cast it, a DummyStatusEffect adds only the TARGET type and the MARK visual.
        // When heroes cast it, defense is also lowered. Both are TARGET, which DispelAbility
        // removes from level 1.
        if (IsEnemySkill)
        {
            Battle.AddStatusEffect(Target, new DummyStatusEffect(DurationInMs), StatusEffectType.TARGET, VisualStatusEffectType.MARK);
        }
        else
        {
            // Defense drops by DefensePenalty for DurationInMs, for example a penalty of 5 gives
            // DEFENSE -5.
            Battle.AddStatusEffect(Target, new StatsStatusEffect(new Stats().Set(Stat.DEFENSE, -DefensePenalty), DurationInMs), StatusEffectType.TARGET, VisualStatusEffectType.MARK);
        }
        Delay = 300;

        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
