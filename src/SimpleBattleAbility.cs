/*
 * Shared base for battle abilities. It handles cooldown, charges, resource costs, level, icons,
 * default targeting, and a small state machine that animates, fires and waits for completion.
 * Choose checks IsReady, pays the costs at once and schedules the action. Subclass Start methods
 * call SetContext and SetState(STATE_ANIMATE). Tick then drives LoopAction: ANIMATE waits for the
 * target animation and enters FIRE, the Fire animation event calls OnFireAnimationEvent, and
 * subclasses override that method to spawn effects before moving to COMPLETE. COMPLETE waits for
 * the projectile and CompletionDelayInMs, then Complete returns the creature to its spawn and Stop
 * ends the ability.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Assertions;

public abstract class SimpleBattleAbility : BattleAbility
{
    public const float AIM_RADIUS = 2.5f;

    /// <summary>
    /// STATE_INIT and STATE_INACTIVE share the value 0. Entering state 0 clears IsActive and
    /// leaving it sets IsActive, so the next SetState on a stopped ability reactivates it.
    /// </summary>
    protected const int STATE_INIT = 0;
    protected const int STATE_INACTIVE = 0;
    protected const int STATE_ANIMATE = 1;
    protected const int STATE_FIRE = 2;
    protected const int STATE_COMPLETE = 3;
    protected const int STATE_FINISHED = 4;

    protected const int SPEED_300 = 300;
    protected const int SPEED_500 = 500;
    protected const int SPEED_1100 = 1100;
    protected const int SPEED_1500 = 1500;
    protected const int SPEED_2000 = 2000;

    private string Name;

    // Ability localizatoin key for tooltips.
    private string NameKey;

    // Time next may be used (Battle Time).
    private int CooldownInMs;
    private int CooldownEndTime;

    // Times that ability may be used (0 means infinite times).
    private int Charges;
    /// <summary>
    /// Charge limits apply only when MaxCharges is above zero. At zero or below, IsReady ignores
    /// Charges and PayAbilityCosts leaves them unchanged.
    /// </summary>
    private int MaxCharges;

    private int Level = 1;

    protected AbilityResources ActivationCost;
    protected AbilityResources OverriddenActivationCost;

    private string IconName;

    private int state;
    /// <summary>
    /// Milliseconds still to wait after the projectile is gone; subclasses set this in
    /// OnFireAnimationEvent.
    /// </summary>
    protected int CompletionDelayInMs;
    /// <summary>
    /// The projectile that completion waits for; null means there is nothing to wait for.
    /// </summary>
    protected BattleObject Projectile;

    public SimpleBattleAbility(string name, int cooldownInMs, int charges) : base()
    {
        this.Name = name;
        this.CooldownInMs = cooldownInMs;
        this.Charges = charges;
    }

    protected int State
    {
        get { return this.state; }
        set { this.state = value; }
    }

    public override string GetName()
    {
        return this.Name;
    }

    public override string GetButtonText()
    {
        // For example, the name Blast with 3 charges gives Blast(3).
        return this.Name + "(" + this.Charges + ")";
    }

    public override int GetCharges()
    {
        return this.Charges;
    }

    public void SetCharges(int charges)
    {
        this.Charges = charges;
    }

    public int GetMaxCharges()
    {
        return this.MaxCharges;
    }

    public int GetMaxChargesIncludingBonus()
    {
        // The bonus stat is a fraction added on top: 3 max charges with a 0.2 bonus give 3.6,
        // which rounds to 4.
        return Mathf.RoundToInt(this.MaxCharges * (1 + User.GetStat(Stat.ABILITY_CHARGES_BONUS_FRACTION, /*additive:*/ true)));
    }

    public void SetMaxCharges(int maxCharges)
    {
        this.MaxCharges = maxCharges;
    }

    public void SetLevel(int level)
    {
        this.Level = level;
    }

    public int GetLevel()
    {
        return this.Level;
    }

    public void SetActivationCost(AbilityResources activationCost)
    {
        this.ActivationCost = activationCost;
    }

    public AbilityResources GetActivationCost(bool includeOverridden = true)
    {
        if (!includeOverridden)
        {
            return this.ActivationCost;
        }

        // An overridden cost replaces the base cost wherever the default argument is used,
        // including in IsReady and PayAbilityCosts.
        return this.OverriddenActivationCost != null ? this.OverriddenActivationCost : this.ActivationCost;
    }

    public void SetOverriddenActivationCost(AbilityResources activationCost)
    {
        this.OverriddenActivationCost = activationCost;
    }

    public AbilityResources GetOverriddenActivationCost()
    {
        return this.OverriddenActivationCost;
    }

    public void SetIconName(string iconName)
    {
        this.IconName = iconName;
    }

    public string GetIconName()
    {
        return this.IconName;
    }

    public string GetSelectedIconName()
    {
        // An icon named x yields x_active, and no icon yields null.
        return this.IconName != null ? this.IconName + "_active" : null;
    }

    public string GetInactiveIconName()
    {
        return this.IconName;
    }

    public void SetNameKey(string nameKey)
    {
        this.NameKey = nameKey;
    }

    public override string GetNameKey()
    {
        return this.NameKey;
    }

    public override bool IsReady(Battle battle)
    {
        // An ability is ready when the cooldown time is reached, the heroes can afford the cost
        // (enemy skills and cost-free abilities skip this check), a charge is left when charges
        // are limited, and it is not already running.
        return battle.Milliseconds >= this.CooldownEndTime && (this.GetActivationCost() == null || this.IsEnemySkill || battle.HasResourcesForHero(this.GetActivationCost())) && (this.MaxCharges <= 0 || this.Charges > 0) && !this.IsActive;
    }

    public void PayAbilityCosts(Battle battle)
    {
        this.CooldownEndTime = battle.Milliseconds + this.CooldownInMs;

        if (this.MaxCharges > 0)
        {
            this.Charges--;
        }

        AbilityResources cost = this.GetActivationCost();
        if (cost != null && !IsEnemySkill)
        {
            AbilityResource[] resourceArray = battle.GetResourceArray();
            AbilityResources costActual = battle.UseResources(cost);

            // NOTE: This needs to be downwards because each bullet is spawned from the currently available resource and cost is set to 2 (AP, MANA) for example.
            for (int i = resourceArray.Length - 1; i >= 0; i--)
            {
                // Example: a cost of 2 MANA with slots [AP, MANA, MANA] spawns visuals on slots 2
                // and 1. AP slots get no visual.
                if (resourceArray[i] != AbilityResource.AP && costActual.GetResource(resourceArray[i]) > 0)
                {
                    battle.SpawnAbilityResourceSpend(resourceArray[i], i);
                    costActual.AddResource(resourceArray[i], -1);
                }
            }
        }

    }

    public void ResetCooldown()
    {
        this.CooldownEndTime = 0;
    }

    public override bool Choose(Creature originator, Battle battle)
    {
        if (IsReady(battle))
        {
            // Costs are taken here, at choice time, so the cooldown and spent charges already
            // count against IsReady while the scheduled action waits.
            this.PayAbilityCosts(battle);

            // Plan skill usage in round.
            battle.ScheduleCreatureAction(originator, this, this.GetTarget(originator, battle));
            return true;
        }

        return false;
    }

    protected override Creature GetTarget(Creature originator, Battle battle)
    {
        Creature target = null;
        if (!this.IsEnemySkill)
        {
            // Hero skills follow the global attack target, and enemy skills follow their own
            // auto-attack target. In both cases a random enemy is the fallback, taken from the
            // heroes' side when there is no originator.
            target = battle.GetGlobalAttackTarget();
        }
        else
        {
            target = originator.GetAutoAttackTarget();
        }

        if (target == null)
        {
            target = CreatureSearch.GetRandom(
                CreatureSearch.GetEnemies(battle, originator, originator != null ? originator.GetFaction() : Faction.HEROES, (List<Creature>)null));
        }

        return target;
    }

    protected Creature GetFriendWithoutStatusEffect(Creature originator, Battle battle, StatusEffectType statusEffectType)
    {
        Creature target = null;
        if (!this.IsEnemySkill)
        {
            target = battle.GetHeroTarget();
        }

        if (target == null)
        {
            if (!this.IsEnemySkill)
            {
                target = CreatureSearch.GetBest(CreatureSearch.GetLivingHeroes(battle, null),
                (Creature x) =>
                {
                    // Creatures that already carry the effect score 0 and all others score a
                    // random value, so friends without the effect differ only by chance.
                    return x.HasStatusEffect(statusEffectType) ? 0 : UnityEngine.Random.value;
                });
            }
            else
            {
                target = CreatureSearch.GetBest(CreatureSearch.GetFriends(battle, originator.GetFaction(), null),
                (Creature x) =>
                {
                    return x.HasStatusEffect(statusEffectType) ? 0 : UnityEngine.Random.value;
                });
            }
        }

        return target;
    }

    public override float GetCooldownFraction(Battle battle)
    {
        // Example: a 4000 ms cooldown ending at 10000 gives 0.5 at battle time 8000. The result is
        // clamped to the range 0 to 1.
        return Mathf.Clamp01((this.CooldownEndTime - battle.Milliseconds) / (float)this.CooldownInMs);
    }

    public override bool Tick(Creature originator, Battle battle, int milliseconds)
    {
        // Continue animation.
        if (this.IsActive)
        {
            // The state machine advances only while the ability is active.
            this.LoopAction(this.State, milliseconds);
        }

        float cooldownReduction = originator.GetStat(Stat.COOLDOWN_REDUCTION, /*additive:*/ true);
        if (cooldownReduction < 1)
        {
            // Each tick pulls CooldownEndTime earlier by an extra amount. A 0.5 reduction gives a
            // speed of 1, so a 100 ms tick removes another 100 ms and the cooldown runs twice as
            // fast; a 0.2 reduction gives 0.25. At 1 or more the cooldown is cleared on every
            // tick.
            float cooldownSpeed = 1 / (1 - cooldownReduction) - 1;
            this.CooldownEndTime -= Mathf.RoundToInt(milliseconds * cooldownSpeed);
        }
        else
        {
            this.CooldownEndTime = 0;
        }

        return true;
    }

    public override void OnMouseDown(Creature originator, Battle battle, Vector3 worldPosition)
    {
        // Do nothing.
    }

    public override void OnMouseHold(Creature originator, Battle battle, Vector3 worldPosition)
    {
        // Do nothing.
    }

    public override void OnMouseUp()
    {
        // Do nothing.
    }

    public override void OnDeath(Creature originator)
    {
        // Deactivating stops the state machine loop in Tick.
        this.IsActive = false;
        this.OnMouseUp();
    }

    public override void OnRemove(Creature originator)
    {
        this.IsActive = false;
        this.OnMouseUp();
    }

    public override void OnRevive(Creature originator)
    {
        this.CooldownEndTime = 0;
        // Revival refills charges to MaxCharges, without the stat bonus.
        this.Charges = this.MaxCharges;
    }

    // Handle animation events (like when the first hit lands)
    public override void HandleAnimationEvent(AnimationEvent animationEvent)
    {
        // Events are ignored while the ability is inactive. Fire is acted on only in STATE_FIRE,
        // so a repeat after the state has moved on does nothing.
        if (IsActive)
        {
            switch (animationEvent.stringParameter)
            {
                case "Fire":
                    if (this.State == STATE_FIRE)
                    {
                        this.OnFireAnimationEvent();
                    }
                    break;

                case "AnimationFail":
                    this.Complete();
                    break;
            }
        }
    }

    protected virtual void OnFireAnimationEvent()
    {
        this.SetState(SimpleBattleAbility.STATE_COMPLETE);
    }

    protected virtual void WaitForCompletion(int milliseconds)
    {
        // Wait for all bullets to hit.
        if (this.Projectile == null || this.Projectile.IsDead)
        {
            // The countdown starts only once the projectile is null or dead. With a 1000 ms delay
            // and 16 ms ticks, the ability completes on the 63rd tick after that.
            this.CompletionDelayInMs -= milliseconds;
            if (this.CompletionDelayInMs <= 0)
            {
                // The delay is reset to 0, so a later use that sets no delay completes without
                // waiting.
                this.CompletionDelayInMs = 0;
                this.Complete();
            }
        }
    }

    protected virtual void SetState(int newState)
    {
        // ExitAction runs on the old state before the new state is stored and entered; leaving
        // state 0 is what sets IsActive.
        this.ExitAction(this.State);
        this.State = newState;
        this.EntryAction(this.State);
    }

    protected virtual void EntryAction(int state)
    {
        switch (state)
        {
            // Stopped.
            case STATE_INACTIVE:
                this.IsActive = false;
                break;

            // Play animation.
            case STATE_ANIMATE:
                if (this.Originator != null)
                {
                    if (this.Target != null)
                    {
                        // The creature turns toward the target's position, not its aim point, when
                        // the animation starts.
                        this.Originator.TurnTo(this.Target.Position);
                    }

                    this.Originator.Representation.SetTargetAnimationState(this.GetTargetAnimationState());
                }
                break;

            // Fire ignition animation.
            case STATE_FIRE:
                this.Originator.StrikeSlashFire();
                break;
        }
    }

    protected virtual CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.IDLE;
    }

    protected virtual void LoopAction(int state, int milliseconds)
    {
        switch (state)
        {
            // Play animation.
            case STATE_ANIMATE:
                // LoopAction polls each tick until the creature reaches the requested animation,
                // then enters STATE_FIRE, whose entry action calls StrikeSlashFire.
                if (this.Originator.IsInAnimationState(this.GetTargetAnimationState()))
                {
                    SetState(STATE_FIRE);
                }
                break;

            // Wait for completion.
            case STATE_COMPLETE:
                this.WaitForCompletion(milliseconds);
                break;
        }
    }

    protected virtual void ExitAction(int state)
    {
        switch (state)
        {
            // Start.
            case STATE_INIT:
                this.IsActive = true;
                break;
        }
    }

    // Complete when battle object is back.
    public virtual void Complete()
    {
        if (Originator != null)
        {
            // Completion snaps the creature back to its spawn point, then turns heroes toward -x
            // and all other creatures toward +x.
            Originator.ZapTo(Originator.SpawnPosition);
            if (Originator is BattleHero)
            {
                Originator.TurnTo(Originator.Position + Vector3.left);
            }
            else
            {
                Originator.TurnTo(Originator.Position + Vector3.right);
            }

            Originator.StopAiming();
        }

        this.Stop();
    }

    // Stopped.
    public override void Stop()
    {
        // Stop enters state 0, which clears IsActive.
        this.SetState(STATE_INACTIVE);
    }
}
