/*
 * Defines the base contract for battle abilities: naming, charges, readiness and cooldown queries,
 * choosing, per-tick updates, mouse-driven targeting, animation events and notifications for
 * death, removal and revival. Each use stores its originator, target and battle through
 * SetContext, and subclasses read them later when their effect fires. The static FromActiveAbility
 * turns an ActiveAbility into a concrete SimpleBattleAbility by switching on its name key. It
 * passes the chosen fields of the ability's configuration to that subclass's constructor, then
 * copies shared settings onto the result. IsActive can be read by anyone, is set only by derived
 * classes, and is cleared by Stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BattleAbility : IRequiresAssetBundles
{
    /// <summary>
    /// Set only by FromActiveAbility, after construction. Subclass GetTarget overrides read it to
    /// choose between hero-side targeting (the stored hero target, then the most wounded hero) and
    /// enemy-side targeting.
    /// </summary>
    protected bool IsEnemySkill = false;
    /// <summary>
    /// Originator, Target and Battle are filled by SetContext and read when the ability's effect
    /// fires, so SetContext must run before then. Target can be null if no living target was found.
    /// </summary>
    protected Creature Originator;
    protected Creature Target;
    protected Battle Battle;
	/// <summary>
	/// Set through SetUser and kept separately from Originator, which SetContext replaces on every
	/// use.
	/// </summary>
	protected Creature User;

	public abstract string GetName();

    public abstract string GetNameKey();

	public abstract string GetButtonText();

	public abstract int GetCharges();

	/// <summary>
	/// Public to read but set only by derived classes. For example, ChargedShotAbility sets it in
	/// Start and BerserkAbility sets it when its effect fires; Stop resets it to false.
	/// </summary>
	public bool IsActive
    {
        get;
        protected set;
    }
	
	public void SetUser(Creature user)
	{
		User = user;
	}
	
	public Creature GetUser()
	{
		return User;
	}

	public abstract bool IsReady(Battle battle);

    public abstract float GetCooldownFraction(Battle battle);

    /// <summary>
	/// Called when this ability is chosen. The return value indicates
	/// if the ability requires the battle system to do targeting.
	/// </summary>
    public abstract bool Choose(Creature originator, Battle battle);
	
	/// <summary>
	/// Returns the most sensible target for this ability.
	/// </summary>
	protected abstract Creature GetTarget(Creature originator, Battle battle);

    /// <summary>
    /// Called repeatedly until the ability ends. When the ability ends, it should return false.
    /// Otherwise this will be called each time the battle system ticks.
    /// </summary>
    public abstract bool Tick(Creature originator, Battle battle, int milliseconds);

    /// <summary>
    /// Handles the case where the user presses the mouse button on the target creature or tile.
    /// </summary>
    public abstract void OnMouseDown(Creature originator, Battle battle, Vector3 worldPosition);

    /// <summary>
    /// Handles the case where the user drags his mouse over another target, but doesn't release the button.
    /// </summary>
    public abstract void OnMouseHold(Creature originator, Battle battle, Vector3 worldPosition);

    /// <summary>
    /// Handles the case where the user releases the mouse button.
    /// </summary>
    public abstract void OnMouseUp();

    /// <summary>
    /// Called when the originator dies, in case this ability cares.
    /// </summary>
    public abstract void OnDeath(Creature originator);

    /// <summary>
    /// Called when the ability is removed from player inventory
    /// </summary>
    public abstract void OnRemove(Creature originator);
    
    /// <summary>
    /// Called when a creature is revived, in case it cares about it
    /// </summary>
    public abstract void OnRevive(Creature originator);

    /// <summary>
    /// If you need an animation event, child classes should call this function.
    /// </summary>
    public abstract void HandleAnimationEvent(AnimationEvent animationEvent);

    public abstract void GetRequiredAssetBundles(RequiredAssetBundles assetBundles);
    
    private static Dictionary<string, int> nameKeyIndices;
    
    /// <summary>
    /// Returns null when the input is null, and also when the name key is not recognised, so
    /// callers must handle null. The name key picks the class, and the display name is only passed
    /// on to the constructor.
    /// </summary>
    public static SimpleBattleAbility FromActiveAbility(ActiveAbility ability, bool isEnemySkill = false)
	{
		if (ability == null)
		{
			return null;
		}
		
		int abilityCooldown = ability.GetCooldown();
		int charges = ability.GetCharges();
		
		SimpleBattleAbility battleAbility = null;
            
        string name = ability.GetName();
		
		// The configuration is read once. Each case passes only the fields its constructor needs,
		// so the same field means different things per ability; for Charge, Turns becomes the slow
		// length and Turns2 the attack-boost length.
		AbilityConfiguration c = ability.GetConfiguration(null);
		
		switch (ability.GetNameKey())
		{
		// AdrenalineShot and Haste build identical HasteAbility instances from the same
		// configuration fields.
		case "AdrenalineShot":
			battleAbility = new HasteAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Duration);
			break;
		case "AerialStrike":
			battleAbility = new AerialStrikeAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;
		case "AutoAttack":
			battleAbility = new AutoAttackAbility(name, abilityCooldown, charges);
			break;
		case "Charge":
			battleAbility = new ChargeAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, c.Turns2);
		  break;
		case "ChargedShot":
			battleAbility = new ChargedShotAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;
		case "ConcussionPunch":
		{
			// ConcussionPunch and Punch share PunchAbility with the PUNCH animation. Punch passes
			// 0.0f where ConcussionPunch passes DamageMultiplier2.
			battleAbility = new PunchAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.DamageMultiplier2, CreatureAnimationState.PUNCH);
			break;
	    }
		case "Convert":
		{
			// DamageMultiplier becomes healing per science, DamageMultiplier2 becomes regeneration
			// per science, and Duration becomes the regeneration duration in milliseconds.
			battleAbility = new ConvertAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.DamageMultiplier2, c.Duration);
			break;
		}
		case "CorrosiveAcid":
			// Duration becomes the effect length in ms, DamageMultiplier the damage scale,
			// DamageMultiplier2 the chance to apply damage, and StatChange the defense reduction
			// in percent.
			battleAbility = new CorrosiveAcidAbility(name, abilityCooldown, charges, c.Duration, c.DamageMultiplier, c.DamageMultiplier2, c.StatChange);
			break;
		case "Crosswire":
			battleAbility = new CrosswireAbility(name, abilityCooldown, charges, c.Duration, c.StatChange);
			break;
		case "Cut":
			// DamageMultiplier is the base hit, DamageMultiplier2 is the extra multiplier per
			// earlier cut, and Turns is how long the cut stack lasts.
			battleAbility = new CutAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.DamageMultiplier2, c.Turns);
			break;
		case "DecayLaser":
			// The key DecayLaser maps to a class with a different name, ResourceDepletionAbility.
			battleAbility = new ResourceDepletionAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;	
		case "Defend":
			// Only the name is passed here, but the shared setters after the switch still apply
			// max charges, icon, key, level and cost.
			battleAbility = new DefendAbility(name);
			break;
		case "DefenseDrone":
			battleAbility = new DefenseDroneAbility(name, abilityCooldown, charges, c.StatChange, c.Duration);
			break;
		case "Detonate":
			battleAbility = new DetonateAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;
		case "Dispel":
			battleAbility = new DispelAbility(name, abilityCooldown, charges);
			break;
		case "Dreamcatcher":
			battleAbility = new DreamcatcherAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;
		case "Drone":
			battleAbility = new DroneAbility(name, abilityCooldown, charges);
			break;
		// The four Enhance keys share one class and differ only in their two stats. Gadgets use
		// BLUE and SCIENCE, Guns use RED and ATTACK, Tools use YELLOW and ATTACK, and Trinkets use
		// GREEN and SCIENCE.
		case "EnhanceGadgets":
			battleAbility = new EnhanceAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, c.Turns2, Stat.BLUE_RESOURCE_BONUS, Stat.SCIENCE_MULTIPLIER);
			break;
		case "EnhanceGuns":
			battleAbility = new EnhanceAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, c.Turns2, Stat.RED_RESOURCE_BONUS, Stat.ATTACK_MULTIPLIER);
			break;
		case "EnhanceTools":
			battleAbility = new EnhanceAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, c.Turns2, Stat.YELLOW_RESOURCE_BONUS, Stat.ATTACK_MULTIPLIER);
			break;
		case "EnhanceTrinkets":
			battleAbility = new EnhanceAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, c.Turns2, Stat.GREEN_RESOURCE_BONUS, Stat.SCIENCE_MULTIPLIER);
			break;
		case "Gamble":
			battleAbility = new GambleAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;
		case "Haste":
			battleAbility = new HasteAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Duration);
			break;
		case "Hawkeye":
			battleAbility = new HawkeyeAbility(name, abilityCooldown, charges, c.StatChange, c.Duration);
			break;
		case "Headlight":
			// The second multiplier is negated before it is passed, so a configured 0.3 arrives as
			// -0.3.
			battleAbility = new HeadlightAbility(name, abilityCooldown, charges, c.DamageMultiplier, -c.DamageMultiplier2, c.Turns);
			break;
		case "Ignite":
			battleAbility = new IgniteAbility(name, abilityCooldown, charges, c.Duration, c.DamageMultiplier);
			break;
		case "LaserPunch":
			battleAbility = new LaserPunchAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.DamageMultiplier2, c.Duration);
			break;
		case "Lockdown":
			battleAbility = new LockdownAbility(name, abilityCooldown, charges, c.Turns);
			break;
		case "MagneticBeacon":
			battleAbility = new MagneticBeaconAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Duration);
			break;
		case "Mark":
			battleAbility = new MarkAbility(name, abilityCooldown, charges, c.Duration, c.StatChange);
			break;
		case "MartyrsShield":
			// MartyrsShield and MartyrsShieldAll differ only in their visual effect and the final
			// flag, which is true for the All variant.
			battleAbility = new MartyrsShieldAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, VisualStatusEffectType.MARTYRS_SHIELD, false);
			break;
		case "MartyrsShieldAll":
			battleAbility = new MartyrsShieldAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, VisualStatusEffectType.PHYSICAL_SHIELD, true);
			break;
		case "Meditate":
			battleAbility = new MeditateAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, c.StatChange);
			break;
		case "MedicinalHerbs":
			// MedicinalHerbs and Repair both build HealAbility from the same fields and differ
			// only in visual effect and animation state.
			battleAbility = new HealAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.DamageMultiplier2, c.Duration, VisualStatusEffectType.MEDICINAL_HERBS, CreatureAnimationState.ATTACK_ABILITY);		
			break;
		case "Meltdown":
			battleAbility = new MeltdownAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;
		case "Multishot":
			battleAbility = new MultishotAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;
		case "OverloadBeam":
			battleAbility = new OverloadBeamAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.DamageMultiplier2);
			break;
		case "PsychicExplosion":
			battleAbility = new PsychicExplosionAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;
		case "Punch":
		{
			battleAbility = new PunchAbility(name, abilityCooldown, charges, c.DamageMultiplier, 0.0f, CreatureAnimationState.PUNCH);
			break;
	    }
		case "Reclamation":
			battleAbility = new ReclamationAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns);
			break;
		case "Reflect":
			// Reflect and ReflectAll differ only in the final flag.
			battleAbility = new ReflectAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, false);
			break;
		case "ReflectAll":
			battleAbility = new ReflectAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, true);
			break;
		case "Remedy":
			battleAbility = new RemedyAbility(name, abilityCooldown, charges);
			break;		
		case "Repair":
			battleAbility = new HealAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.DamageMultiplier2, c.Duration, VisualStatusEffectType.REPAIR, CreatureAnimationState.REPAIR); 
			break;
        case "Sentry":
            battleAbility = new SentryAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.Turns, c.Duration);
            break;
		case "SmallDynamiteStick":
			battleAbility = new SmallDynamiteStickAbility(name, abilityCooldown, charges, c.DamageMultiplier);
			break;
		case "SpiritAnimal":
			battleAbility = new SpiritAnimalAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.DamageMultiplier2);		
			break;
		case "SystemOverclock":
			// SystemOverclock builds a BerserkAbility: DamageMultiplier is the berserk chance,
			// DamageMultiplier2 the attack increase and Duration the effect length in ms.
			battleAbility = new BerserkAbility(name, abilityCooldown, charges, c.DamageMultiplier, c.DamageMultiplier2, c.Duration);
			break;
		case "Taunt":
			battleAbility = new TauntAbility(name, abilityCooldown, charges);
			break;
		case "TheStare":
			battleAbility = new TheStareAbility(name, abilityCooldown, charges, c.Turns, c.Turns2);		
			break;
		case "TinyMissile":
			battleAbility = new TinyMissileAbility(name, abilityCooldown, charges);
			break;
		default:
			// Logs the display name, not the key, and returns before the shared setters below
			// would dereference a null result.
			GameLogic.DebugLogError("Could not instantiate ability " + name);
			return null;
		}
		
		// These run for every constructed ability. Max charges come from a second GetCharges call
		// rather than from the charges value already passed in.
		battleAbility.SetMaxCharges(ability.GetCharges());
		battleAbility.SetIconName(ability.GetIconName());
        battleAbility.SetNameKey(ability.GetNameKey());
        battleAbility.SetLevel(ability.GetLevel());
        battleAbility.SetActivationCost(ability.GetActivationCost());
        // Assigned after construction, so constructors cannot see this flag. It takes effect in
        // later GetTarget calls.
        battleAbility.IsEnemySkill = isEnemySkill;

        return battleAbility;
	}

    /// <summary>
    /// Starts the ability.
    /// </summary>
    /// <param name="originator">The battle creature</param>
    /// <param name="battle">The battle instance</param>
    /// <param name="target">The target</param>
    /// <returns>Whether or not this ability succeeded</returns>
    public virtual bool Start(Creature originator, Battle battle, Creature target)
    {
        // Abilities that do not override Start report failure.
        return false;
    }

    public virtual void SetContext(Creature originator, Battle battle, Creature target)
    {
        // Subclass Start methods call this after resolving a target, even when none was found, so
        // Target may be null afterwards.
        Originator = originator;
        Battle = battle;
        Target = target;
    }

    public virtual void Stop()
    {
        // Only clears IsActive; the stored context and any other state are left as they are.
        IsActive = false;
    }
}
