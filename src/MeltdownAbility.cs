/*
 * Single-target ability that deals raw damage in proportion to the target's current hitpoints.
 * Start picks a living target and plays the ability animation only when one exists. The inherited
 * state machine then calls OnFireAnimationEvent, which applies the damage and moves to completion.
 */
using UnityEngine;

public class MeltdownAbility : SimpleBattleAbility
{
    private float DamageFraction;

    public MeltdownAbility(
        string name,
        int cooldownInMs,
        int charges,
        float damageFraction) : base(name, cooldownInMs, charges)
    {
        this.DamageFraction = damageFraction;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        if (target == null || target.IsDead)
        {
            target = this.GetTarget(originator, battle);
        }

        this.SetContext(originator, battle, target);

        if (target != null && !target.IsDead)
        {
            this.SetState(STATE_ANIMATE);
        }

        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        // Damage scales with the hitpoints left, not the maximum: with DamageFraction 0.25, a
        // target at 800 hitpoints takes 200, and one at 100 hitpoints takes only 25.
        this.Target.TakeDamage(DamageType.RAW, SecondaryDamageType.NONE, this.Target.GetHitpoints() * this.DamageFraction, 1.0f, false);
        this.IsActive = true;
        this.CompletionDelayInMs = 1000;
        this.SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
