/// <summary>
/// Dispels boost and protection effects; higher levels remove more effect types.
/// </summary>
public class DispelAbility : SimpleBattleAbility
{
    /// <summary>
    /// Each effect type maps to the minimum ability level that removes it. For example, level 2
    /// removes DAMAGE_BOOST, TARGET, PROTECTION, MARTYRS_SHIELD and REFLECT but not HASTE or
    /// LIFE_STEAL, and level 4 removes all seven.
    /// </summary>
    static System.Collections.Generic.Dictionary<StatusEffectType, int> LevelAtWhichToRemove = new System.Collections.Generic.Dictionary<StatusEffectType, int>()
    {
        {StatusEffectType.DAMAGE_BOOST, 1},
        {StatusEffectType.TARGET, 1 },
        {StatusEffectType.PROTECTION, 2 },
        {StatusEffectType.MARTYRS_SHIELD, 2 },
        {StatusEffectType.REFLECT,2 },
        { StatusEffectType.HASTE, 3 },
        { StatusEffectType.LIFE_STEAL, 4 }
    };

    public DispelAbility(string name, int cooldownInMs, int charges) : base(name, cooldownInMs, charges)
    {
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        // A missing or dead target is replaced by the base GetTarget choice; a living passed
        // target is kept.
        if ((target == null || target.IsDead) )
        {
            target = GetTarget(originator, battle);
        }
        SetContext(originator, battle, target);

        // Without a living target, the animation never starts, so nothing is dispelled, yet true
        // is still returned.
        if (target != null && !target.IsDead)
        {
            SetState((int)AutoAttackAnimationPhase.ANIMATION);
        }
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        IsActive = true;
        CompletionDelayInMs = 1000;
         foreach (var kvp in LevelAtWhichToRemove)
        {
            // Because the comparison is <=, a type is removed from exactly its listed level
            // upward.
            if (kvp.Value <= GetLevel())
            {
                // Each qualifying type is removed by its own call, so one Target can lose several
                // effect types in one cast.
                Target.RemoveStatusEffectByType(kvp.Key);
            }
        }


        SetState((int)AutoAttackAnimationPhase.READY);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        
    }
}
