/*
 * Coats a non-hero target with a timed defense reduction. On a successful roll it also adds damage
 * over time, expressed as negative hitpoint regeneration. Heroes are never affected and show
 * "Immune" instead. Start resolves a target and animates only if it is alive; the effect is built
 * when the fire animation event arrives.
 */
using UnityEngine;

public class CorrosiveAcidAbility : SimpleBattleAbility
{
    private int DurationInMs;
    private float DamageMultiplier;
    private float HitChance;
    private float DefenseReduction;

    public CorrosiveAcidAbility(string name, int cooldownInMs, int charges, int durationInMs, float damageMultiplier,
        float chanceToApplyDamage, float defenseReduction)
        : base(name, cooldownInMs, charges)
    {
        DurationInMs = durationInMs;
        DamageMultiplier = damageMultiplier;
        HitChance = chanceToApplyDamage;
        DefenseReduction = defenseReduction;
    }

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
        return CreatureAnimationState.IGNITE;
    }

    protected override void OnFireAnimationEvent()
    {
        Stats stats = new Stats();
        if (!Target.IsHero())
        {
            // DefenseReduction is a percentage, so 20 becomes a -0.2 physical damage reduction.
            stats.Set(Stat.PHYSICAL_DAMAGE_REDUCTION, -DefenseReduction / 100);
            // Random.value lies between 0 and 1, so a HitChance of 0.75 succeeds on about three
            // rolls in four.
            if (UnityEngine.Random.value < HitChance && !Target.IsHero())
            {
                // The total damage, crit × power × multiplier, is divided by the duration in
                // seconds. With power 100, multiplier 2, crit 1 and 4000 ms, that gives 200 × 1000
                // / 4000 = 50, stored as -50.
                stats.Set(Stat.HITPOINT_REGENERATION, -(Originator.TryCrit() * (Originator.GetAttackPower(DamageType.TECHNOLOGICAL) * DamageMultiplier * 1000) / DurationInMs));
            }
            else
            {
                // On a miss the defense reduction is still applied; only the damage part is
                // dropped.
                Target.SpawnFlyingText(TextManager.GetText("AttackMissed"), 2.0f);
            }
            Battle.AddStatusEffect(Target, new StatsStatusEffect(stats, DurationInMs)
                , StatusEffectType.CORROSIVE_ACID, VisualStatusEffectType.CORROSIVE_ACID);
        }
        else
        {
            Target.SpawnFlyingText(TextManager.GetText("Immune"), 2.0f);
        }
        CompletionDelayInMs = SPEED_300;
        SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
