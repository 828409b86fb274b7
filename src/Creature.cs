/*
 * Holds one combatant's battle state and rules. Stats come from base stats, equipment, passive
 * abilities and status effects, and every damage, defense, speed and attack figure is derived
 * through GetStat. Each logic Tick adds action points at the action speed; reaching
 * ACTION_POINTS_TO_ACT schedules a think with the battle, and Think resets the points and runs the
 * AI or the berserk AI. Damage flows from OnHitByAttack through the typed TakeDamage, which
 * applies defense and resistance multipliers, into the raw TakeDamage, which updates the
 * representation and may call Die. AIContext exists once both a battle and an AI are set, in
 * either order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Creature
{
    /// <summary>
    /// Cap that the raw TakeDamage applies to each damage amount; healing is negative damage, so it
    /// is not limited by this cap.
    /// </summary>
    public const int MAX_DAMAGE_PER_HIT = 999;

	//Constant time to float hitpoint indicator over heads
	private const int FLOATING_TEXT_PERIOD = 200;

    /// <summary>
    /// Initial value of AmmoInGadget.
    /// </summary>
    public const int GADGET_CLIP_SIZE = 5;
	
	//Basic action point stuff
	public const int ACTION_POINTS_TO_ACT = 1000000;
	/// <summary>
	/// Grows in Tick by milliseconds times GetActionSpeed. Set it through SetActionPoints so the
	/// representation's progress display stays in step.
	/// </summary>
	public int ActionPoints;
	/// <summary>
	/// True from the moment Tick schedules a think until Think runs; while it is true, Tick adds no
	/// points and schedules nothing more.
	/// </summary>
	public bool ActionIsPending;
    
	//Some data for the Creature to itself
	public int Turn;
	public string Name;
    /// <summary>
    /// Per-creature store read by the AI. It holds SelfTarget from construction, and the
    /// auto-attack target and last attacker once they are set.
    /// </summary>
    public Blackboard Blackboard;

	//Stats
	protected Stats BaseStats;
    protected Resistances Resistances;
    protected BattleEquipment[] Equipment;
    protected List<BattleAbility> Abilities;
    protected PassiveBattleAbility[] PassiveAbilities;
    public AbilityResource GeneratedResource;

	protected Battle Battle;

    /// <summary>
    /// Battle time in milliseconds before which Tick shows no hitpoint changes; it starts at 0, so
    /// the first non-simulated tick shows them.
    /// </summary>
    protected float NextHitpointUpdateTime;
    
    public bool SpawnedByWave;
    

	//Hackish stuff for the wave manager so we spawn the right number of things
	public bool CountsForWave;
	//Timestamps for autoattack and Melee attacks
	public int NextAutoAttackTime;
	public int NextMeleeAttackTime;

	protected CreatureAI AI;

	/// <summary>
	/// Null until both a battle and an AI are set; Think, ThinkBerserk and UpdateAutoAttackTarget
	/// pass it to the AI.
	/// </summary>
	protected AIContext AIContext;
	
	/// <summary>
	/// Static keys, so every creature's Blackboard uses the same property instances for these
	/// entries.
	/// </summary>
	public static BlackboardProperty<Creature> FriendTarget = new BlackboardProperty<Creature> ();
	public static BlackboardProperty<Creature> AutoAttackTarget = new BlackboardProperty<Creature> ();
	public static BlackboardProperty<Creature> SelfTarget = new BlackboardProperty<Creature> ();
	public static BlackboardProperty<Creature> LastAttacker = new BlackboardProperty<Creature>();

	/// <summary>
	/// One instance shared by all creatures; each call receives the calling creature's own
	/// AIContext.
	/// </summary>
	public static BerserkAI BerserkAI = new BerserkAI();
	
    /// <summary>
    /// Order matters here. Base stats, equipment and passive abilities must be in place before
    /// GetMaxHitpoints sets the starting Hitpoints from the HITPOINTS stat, and no status effects
    /// exist yet to add to it. SetActionPoints calls into Representation, so it runs after
    /// Representation is assigned.
    /// </summary>
    public Creature(Stats baseStats, Resistances resistances, BattleEquipment[] equipment, List<BattleAbility> abilities, PassiveBattleAbility[] passiveAbilities, RepresentationInterface representation, string name)
	{
		IsDead = false;
        BaseStats = baseStats;
        Resistances = resistances;
        Equipment = equipment;
        SetAbilities(abilities);
        SetPassiveAbilities(passiveAbilities);
		Hitpoints = GetMaxHitpoints ();
		Representation = representation;
        Blackboard = new Blackboard();
        Blackboard.Set(SelfTarget, this);

        Name = name;

		//Give us a random start
		SetActionPoints(Random.Range(0, ACTION_POINTS_TO_ACT / 2));
	}
    
	public Vector3 SpawnPosition {
		get {
			return Representation.GetSpawnPosition();
		}
	}
	
	public Vector3 Position {
		get {
			return Representation.GetPosition();
		}
		set {
		}
	}
	public Vector3 PositionToAimAt {
		get {
			return Representation.GetPositionToAimAt();
		}
	}

	public GameObject Go {
		get {
			return null;
		}
	}
	
	public float Hitpoints {
		get;
		protected set;
	}

	public RepresentationInterface Representation {
		get;
		protected set;
	}

    public EnemyTemplate Template { get; private set; }
    
	public void SetAI(CreatureAI ai){
		AI = ai;
		if(GetBattle () != null && ai != null){
			AIContext = new AIContext(GetBattle (), this, ai);
		}
	}
	
	/// <summary>
	/// Records the battle clock as FirstTick and rebuilds AIContext if an AI is already set; a null
	/// battle leaves both unchanged.
	/// </summary>
	public virtual void SetBattle(Battle battle)
	{
	    Battle = battle;
		if (battle != null) {
			FirstTick = battle.Milliseconds;
			if (AI != null) {
				AIContext = new AIContext (GetBattle(), this, AI);
			}
		}
	}
    
	public virtual Battle GetBattle()
	{
		return Battle;
	}

    public void SetTemplate(EnemyTemplate template)
    {
        Template = template;
    }

    public virtual void SetAutoAttackTarget(Creature creature)
	{
	    Blackboard.Set(AutoAttackTarget, creature);
	}

	public virtual Creature GetAutoAttackTarget()
	{
	    return Blackboard.Get(AutoAttackTarget);
	}

	/// <summary>
	/// A stored target that is dead counts as no target.
	/// </summary>
	public bool HasAutoAttackTarget()
	{
		Creature ret = GetAutoAttackTarget ();
		return ret != null && !ret.IsDead;
	}
	
	/// <summary>
	/// Stores whatever the AI returns, null included; AI must already be set.
	/// </summary>
	public Creature UpdateAutoAttackTarget()
	{
		Creature target = AI.FindAutoAttackTarget (AIContext);
		SetAutoAttackTarget (target);
		return target;
	}

	/// <summary>
	/// Runs one logic step of the given length. Abilities tick even when the creature is dead.
	/// Action points, regeneration and status effects tick only while alive and while the battle
	/// allows action points to be gained.
	/// </summary>
	public virtual void Tick(Battle battle, int milliseconds)
	{
        // Floating hitpoint text is skipped during simulation and limited to one batch per
        // FLOATING_TEXT_PERIOD.
        if (!battle.IsSimulating && battle.Milliseconds >= NextHitpointUpdateTime)
            ShowHitpointChanges(battle);
        Representation.Tick(milliseconds);
        if (Abilities != null)
        {
            // Counting down means that removing the current or a later entry during a tick does
            // not skip any entry.
            for (int i = Abilities.Count - 1; i >= 0; --i)
            {
                if (Abilities[i] != null)
                    Abilities[i].Tick(this, battle, milliseconds);
            }
        }
        if (!IsDead)
	    {
	        if (battle.CanGainActionPoints() && !ActionIsPending)
	        {
	            // With speed 1000 and a 16 ms tick, 16000 points are added, so it takes 63 ticks
	            // to go from zero to 1000000.
	            SetActionPoints(ActionPoints + milliseconds * GetActionSpeed());
	            //If we are ready to act, we should tell the BattleMode so we get turns in order
	            if (ActionPoints >= ACTION_POINTS_TO_ACT)
	            {
	                // Scheduling sets ActionIsPending, which stops further gains until Think
	                // resets the points to zero.
	                battle.ScheduleCreatureThink(this);
	                ActionIsPending = true;
	            }

	            // Regeneration is per second: HITPOINT_REGENERATION 5 over a 200 ms tick gives -1,
	            // and TakeDamage(-1) heals 1 hitpoint, up to the maximum.
	            float hitpointDelta = -GetStat(Stat.HITPOINT_REGENERATION) * milliseconds*.001f;
	            if (hitpointDelta != 0)
	            {
	                TakeDamage(hitpointDelta);
	            }

	            // Loops by index over the live list; effects that die during this loop are taken
	            // out only afterwards, in RemoveDeadStatusEffects.
	            for (int i = 0; i < StatusEffects.Count; ++i)
	            {
	                if (!StatusEffects [i].IsDead)
	                    StatusEffects [i].Tick (this, battle, milliseconds);
	            }
	        }
	        // Runs on every tick while alive, even when no action points are being gained.
	        RemoveDeadStatusEffects();
        }
	}

	//Can't do it when we iterate and we might call onremove in status effects which could recursively call remove
    private void RemoveDeadStatusEffects()
    {
        // Adds dead effects to StatusEffectsToRemove, which may already hold effects queued by
        // RemoveStatusEffectByType.
        for (int i = 0; i < StatusEffects.Count; ++i)
        {
            if (StatusEffects[i].IsDead)
                StatusEffectsToRemove.Add(StatusEffects[i]);
        }
        for (int i = StatusEffectsToRemove.Count - 1; i >= 0; --i)
        {
            // Each effect leaves the list before its OnRemove runs, so OnRemove no longer finds it
            // among StatusEffects.
            StatusEffects.Remove(StatusEffectsToRemove[i]);
            StatusEffectsToRemove[i].OnRemove(this);
        }
        // Emptied so the next pass does not remove the same effects again.
        StatusEffectsToRemove.Clear();
	}

	public virtual void VisualTick(float seconds) {
		//Creature is always logically ticked, representation is not when we get bogged down - so this separates this process by taking in the uncorrupted time.
		Representation.VisualTick(seconds);
        // Visual ticks reach every effect in the list, including ones marked dead but not yet
        // removed.
        for(int i = 0; i < StatusEffects.Count; ++i)
            StatusEffects[i].VisualTick(this, GetBattle(), seconds);
    }
    
    public virtual void OnUpdateCamera(){
        Representation.OnUpdateCamera();

    }

	/// <summary>
	/// The representation gets progress as a fraction from 0 to 1: 500000 points show as 0.5, and
	/// anything at or above the threshold shows as full.
	/// </summary>
	public void SetActionPoints(int actionPoints){
		ActionPoints = actionPoints;
		Representation.SetTime(Mathf.Clamp01(ActionPoints / (float)ACTION_POINTS_TO_ACT));
	}
	
	/// <summary>
	/// Compares rounded hitpoints with LastHitpoints from the previous call, so several hits in one
	/// period show as a single net number. A positive delta is damage and a negative one is
	/// healing. For example, going from 100 to 87.6 gives 100 - 88 = 12, shown as damage. When
	/// LastHitpoints is not positive, as with its starting value of -1, the call only records the
	/// current value.
	/// </summary>
	private void ShowHitpointChanges(Battle battle)
    {
        if (battle == null)
            return;
	    float newHP = GetHitpoints();
        
        float hitpointDelta = Mathf.RoundToInt(LastHitpoints) - Mathf.RoundToInt(newHP);

		if (LastHitpoints > 0)
        {
            if (hitpointDelta > 0)
            {
                //Red Text
                if (IsHero())
                    SpawnFlyingText(string.Format("<i><color=#FF8888>{0}</color></i>", Mathf.RoundToInt(hitpointDelta)), 0.5f);
                else
                    SpawnFlyingText(string.Format("<color=red>{0}</color>", Mathf.RoundToInt(hitpointDelta)), 0.5f);
            }
            else if (hitpointDelta < 0)
            {
                //Green text
                if (IsHero())
                    SpawnFlyingText(string.Format("<i><color=#88FF88>{0}</color></i>", Mathf.Abs(Mathf.RoundToInt(hitpointDelta))), 0.5f);
                else
                    SpawnFlyingText(string.Format("<color=green>{0}</color>", Mathf.Abs(Mathf.RoundToInt(hitpointDelta))), 0.5f);
            }

            // Analytics get an event only when the rounded delta is nonzero and the battle is not
            // simulating; healing is sent as a negative amount.
            if (Battle != null && !Battle.IsSimulating && Mathf.RoundToInt(hitpointDelta) != 0)
            {
                Analytics.Instance.GenericSendEvent("Battle", "TakeDamage", Name, Mathf.RoundToInt(hitpointDelta), false);
            }
        }
		LastHitpoints = newHP;
		// The next update time is measured from the creature's own Battle clock, not from the
		// argument's.
		NextHitpointUpdateTime = Battle.Milliseconds + FLOATING_TEXT_PERIOD;
	}

    /// <summary>
    /// Clears the pending flag and the action points first, so points build up again on the next
    /// Tick even when the creature cannot act. A disabled or AI-less creature still counts the
    /// turn.
    /// </summary>
    public virtual void Think(Battle battle)
    {
        ActionIsPending = false;
        SetActionPoints(0);
        Turn++;
        //You can't act if you don't have a brain!
        if (AI != null && GetStat(Stat.DISABLED) <= 0)
        {
            // BERSERK works as a probability: 0.25 sends about one turn in four to the shared
            // berserk AI.
            if (Random.value < GetStat(Stat.BERSERK))
            {
                ThinkBerserk(battle);
            }
            else
            {
                AI.Think(AIContext);
            }
        }
    }

	public void ThinkBerserk(Battle battle)
    {
        BerserkAI.Think(AIContext);
    }

	public List<BattleAbility> GetAbilities()
	{
		return Abilities;
	}

    /// <summary>
    /// Binds each non-null ability to this creature. The list is stored as given, and null entries
    /// are allowed.
    /// </summary>
    protected void SetAbilities(List<BattleAbility> abilities)
    {
        Abilities = abilities;
        if (Abilities != null)
        {
            foreach (BattleAbility ability in Abilities)
            {
                if (ability != null)
                    ability.SetUser(this);
            }
        }
    }

    protected void SetPassiveAbilities(PassiveBattleAbility[] passiveAbilities)
    {
        PassiveAbilities = passiveAbilities;
        if (PassiveAbilities != null)
        {
            foreach (PassiveBattleAbility ability in PassiveAbilities)
            {
                if (ability != null)
                    ability.SetUser(this);
            }
        }
    }

    /// <summary>
    /// CHARMED takes the last contribution (see GetStat). Up to 0.5 returns ENEMIES, above 0.5 and
    /// up to 1.5 returns HOSTILE_TO_SELF, and above 1.5 returns ALLIES.
    /// </summary>
    public virtual Faction GetFaction()
	{
        float charmed = GetStat(Stat.CHARMED);
	    if (charmed <= 0.5f)
	        return Faction.ENEMIES;
	    if (charmed <= 1.5f)
            return Faction.HOSTILE_TO_SELF;
	    return Faction.ALLIES;
	}

    /// <summary>
    /// Reused buffer that each GetStatList call clears, so a returned list is valid only until the
    /// next GetStatList or GetStat call on this creature.
    /// </summary>
    private List<float> _statList = new List<float>();
    /// <summary>
    /// Collects contributions in a fixed order: base stats, equipment by slot, passive abilities,
    /// then status effects if requested. GetStat relies on this order for the stats it resolves by
    /// taking the last value.
    /// </summary>
    public virtual List<float> GetStatList(Stat stat, bool includeStatusEffects = true)
    {
        _statList.Clear();
        List<float> statList = _statList;
        if (BaseStats != null && BaseStats.Has(stat))
        {
            float statFromBase = BaseStats.Get(stat);
            statList.Add(statFromBase);
        }
        if (Equipment != null)
        {
            for (int i = 0; i < Equipment.Length; ++i)
            {
                if (Equipment[i] != null && Equipment[i].HasStat(stat))
                {
                    statList.Add(Equipment[i].GetStat(stat));
                }
            }
        }
        if (PassiveAbilities != null)
        {
            for (int i = 0; i < PassiveAbilities.Length; ++i)
            {
                if (PassiveAbilities[i] != null && PassiveAbilities[i].HasStat(stat))
                {
                    statList.Add(PassiveAbilities[i].GetStat(stat));
                }
            }
        }
        if (includeStatusEffects)
        {
            for (int i = 0; i < StatusEffects.Count; ++i)
            {
                if (StatusEffects[i] != null && StatusEffects[i].HasStat(stat))
                {
                    statList.Add(StatusEffects[i].GetStat(stat));
                }
            }
        }
        return statList;
    }

    /// <summary>
    /// CHARMED and ATTACK_SPEED take the last contribution, so a status effect overrides equipment.
    /// The three reduction stats combine multiplicatively: 0.2 and 0.5 give 1 - 0.8 * 0.5 = 0.6.
    /// All other stats are summed. With no contributions the result is 0, except SPEED, which gives
    /// 1000.
    /// </summary>
    public virtual float GetStat(Stat stat, bool includeStatusEffects = true)
    {
        float returnValue = 0;
        List<float> stats = GetStatList(stat, includeStatusEffects);
        if (stats.Count > 0)
        {
            switch (stat)
            {
                case (Stat.CHARMED):
                case (Stat.ATTACK_SPEED):
                    returnValue = stats.Last();
                    break;
                case Stat.COOLDOWN_REDUCTION:
                case Stat.PHYSICAL_DAMAGE_REDUCTION:
                case Stat.TECHNOLOGICAL_DAMAGE_REDUCTION:
                    returnValue = 1;
                    for (int i = 0; i < stats.Count; ++i)
                    {
                        returnValue *= (1f - stats[i]);
                    }
                    returnValue = 1f - returnValue;
                    break;
                default:
                    returnValue = 0;
                    for (int i = 0; i < stats.Count; ++i)
                    {
                        returnValue += stats[i];
                    }
                    break;
            }
        }
        else
        {
            if (stat == Stat.SPEED)
            {
                //Avoid divide by zero
                return 1000f;
            }
        }
        return returnValue;
    }
	public int GetActionSpeed()
	{
		// At least 1 point per millisecond. SPEED 1000 with SPEED_MULTIPLIER -0.25 gives ceil(750)
		// = 750, and a multiplier of -1 or lower gives 1.
		return Mathf.CeilToInt(Mathf.Max (1, GetStat (Stat.SPEED) * (1 + GetStat (Stat.SPEED_MULTIPLIER))));
	}

    public float GetAttackRate(bool includeStatusEffects = true)
	{
		// A zero result becomes 1, for example when nothing contributes ATTACK_SPEED or the
		// multiplier is -1; a negative result is returned unchanged.
		float attackSpeed = GetStat (Stat.ATTACK_SPEED, includeStatusEffects) * (1f + GetStat (Stat.ATTACK_SPEED_MULTIPLIER, includeStatusEffects));
		if (attackSpeed == 0)
			attackSpeed = 1;
		return attackSpeed;
	}

    public float GetAttackRange()
	{
		return 1000;
	}
	
	
	public float GetMinimumAttackRange()
	{
		return 0;
	}

    public float GetHitpoints()
	{
		return Hitpoints;
	}
	
    public float GetMaxHitpoints()
	{
		return GetStat (Stat.HITPOINTS);
	}

    /// <summary>
    /// A maximum of zero reports full health instead of dividing by zero.
    /// </summary>
    public float GetHitpointFraction()
	{
		float max = GetMaxHitpoints();
		if (max	!= 0)
			return Hitpoints / max;
		return 1;
	}
	
    /// <summary>
    /// When Equipment is not null it must have at least one slot; only slot 0 is read as the
    /// weapon, and the weapon-based getters below share this rule.
    /// </summary>
    public virtual BattleWeapon GetWeapon()
	{
	    if (Equipment != null && Equipment[0] is BattleWeapon)
	        return Equipment[0] as BattleWeapon;
	    return null;
	}

    public virtual WeaponType GetWeaponType()
    {
        BattleWeapon weapon = GetWeapon();
        if (weapon != null)
            return weapon.GetWeaponType();
        // Fallback when slot 0 holds no weapon.
        return WeaponType.HANDGUN;
    }

    public virtual DamageType GetMainDamageType()
    {
        if (Equipment != null && Equipment[0] is BattleWeapon)
            return (Equipment[0] as BattleWeapon).GetDamageType();
        return DamageType.PHYSICAL;
    }

    public virtual SecondaryDamageType GetSecondaryDamageType()
    {
        if (Equipment != null && Equipment[0] is BattleWeapon)
            return (Equipment[0] as BattleWeapon).GetSecondaryDamageType();
        return SecondaryDamageType.NONE;
    }

    public float GetAutoAttackDamage(DamageType damageType)
	{
		return GetAttackPower(damageType);
	}
	
	/// <summary>
	/// The multiplier has a floor of zero: ATTACK 100 with ATTACK_MULTIPLIER 0.5 gives 150, and a
	/// multiplier of -2 gives 0 rather than negative power. RAW and any other type give 0.
	/// </summary>
	public float GetAttackPower(DamageType damageType)
	{
		DamageType type = damageType;
		switch (type)
		{
		case DamageType.PHYSICAL:
			return GetStat(Stat.ATTACK) * Mathf.Max (0, 1 + GetStat(Stat.ATTACK_MULTIPLIER));
		case DamageType.TECHNOLOGICAL:
			return GetStat(Stat.SCIENCE) * Mathf.Max (0, 1 + GetStat(Stat.SCIENCE_MULTIPLIER));
		default:
			return 0;
		}
	}

	/// <summary>
	/// Returns a damage multiplier: 2 with probability CRITICAL_CHANCE, otherwise 1.
	/// </summary>
	public float TryCrit()
	{
		if (Random.value < GetStat(Stat.CRITICAL_CHANCE))
		{
			return GetCritMultiplier();
		}
		return 1;
	}

	public float GetCritMultiplier()
    {
        return 2;
    }
	
	/// <summary>
	/// Defense is at least 1 for the two main types. Other types give 0, which
	/// GetDamageReductionAtDefense turns into a factor of 1.
	/// </summary>
	public float GetDefense(DamageType damageType)
	{
		DamageType type = damageType;
		switch (type)
		{
		case DamageType.PHYSICAL:
			return Mathf.Max(1, GetStat(Stat.DEFENSE));
		case DamageType.TECHNOLOGICAL:
			return Mathf.Max(1, GetStat(Stat.RESISTANCE));
		default:
			return 0;
		}
	}
	
	public float GetMovementSpeed()
	{
		return GetStat(Stat.MOVEMENT_SPEED) * Mathf.Max (0, 1 + GetStat(Stat.MOVEMENT_SPEED_MULTIPLIER));
	}

    /// <summary>
    /// Set only by Die in this class; once it is true, Tick adds no points and Die returns early.
    /// </summary>
    public bool IsDead { get; protected set; }

    // Should be removed from battle when true
    public bool ShouldRemove { get; protected set; }

    /// <summary>
    /// Live effects. Removals are queued in StatusEffectsToRemove and carried out in
    /// RemoveDeadStatusEffects rather than while the list is being iterated.
    /// </summary>
    protected List<IStatusEffect> StatusEffects = new List<IStatusEffect>();
	protected List<IStatusEffect> StatusEffectsToRemove = new List<IStatusEffect>();


	/// <summary>
	/// Effects that are marked dead or queued for removal still count until the next removal pass.
	/// </summary>
	public bool HasStatusEffect(StatusEffectType type)
	{
		for (int i = 0; i < StatusEffects.Count; i++) {
			if(StatusEffects[i].GetName() == type){
				return true;
			}
		}
		return false;
	}


    /// <summary>
    /// Repeated calls do nothing. It first shows pending hitpoint text so the final hit appears,
    /// marks the creature dead, then notifies the representation, abilities and status effects, and
    /// notifies the battle last.
    /// </summary>
    public virtual void Die()
    {
        if (IsDead)
            return;
        ShowHitpointChanges(Battle);
		IsDead = true;
		Representation.Die();
        //Creature can so far count as a battle ability or character ability - so both have to implement the death manually
        if (Abilities != null)
        {
            foreach (BattleAbility ability in Abilities)
            {
                if (ability != null)
                    ability.OnDeath(this);
            }
        }
		foreach(IStatusEffect status in StatusEffects)
		{
			status.OnDeath(this);
		}

        if (Battle != null)
        {
            Battle.OnCreatureDeath(this);
        }
    }

    /// <summary>
    /// Repeated calls are ignored. Unlike Die, it leaves IsDead unchanged and does not notify the
    /// battle.
    /// </summary>
    public virtual void Remove()
    {
        if (ShouldRemove)
            return;
        ShouldRemove = true;
        Representation.Remove();
        //Creature can so far count as a battle ability or character ability - so both have to implement the death manually
        if (Abilities != null)
        {
            foreach (BattleAbility ability in Abilities)
            {
                if (ability != null)
                    ability.OnRemove(this);
            }
        }
		foreach(IStatusEffect status in StatusEffects)
		{
			status.OnRemove(this);
		}
    }

    //Returns amount of damage taken, use negative damage to heal (See Heal)
    public virtual float TakeDamage(float damage)
    {
        //To prevent broken visual display, and bugs with hp display
        damage = Mathf.Min(damage, MAX_DAMAGE_PER_HIT);

        float storedHitpoints = Hitpoints;
        // Only the upper end is clamped, to the maximum, so healing never overfills; hitpoints can
        // go below zero.
        Hitpoints = Mathf.Min(Hitpoints - damage, GetMaxHitpoints());
        Representation.SetHealth(GetHitpointFraction());
        // Only positive damage to a hero is recorded, and a hero needs Battle to be set here.
        if (IsHero() && damage > 0f)
        {
            Battle.RecordHeroDamage(damage);
        }
        // Die guards itself, so further damage to a dead creature does not repeat death handling.
        if (Hitpoints <= 0)
            Die();
        // At 20 hp, 30 damage leaves -10 and returns 30; healing 50 at 90 of 100 stops at 100 and
        // returns -10.
        return storedHitpoints - Hitpoints;
    }

	//Returns amount of damage taken
    public virtual float TakeDamage(DamageType type, SecondaryDamageType secondaryType, float damage, float damageMultiplier = 1, bool showText = false)
    {
		// A zero product, such as a multiplier of 0, counts as a miss: nothing is applied, and
		// with showText the AttackMissed text appears.
		if(damage * damageMultiplier != 0){
	        float defenseAmount = GetDefense(type);
	        // A physical hit of 100 against DEFENSE 500 and PHYSICAL_DAMAGE_REDUCTION 0.2 is
	        // scaled by 0.4 * 0.8 = 0.32 before the secondary resistance factor is applied.
	        float damageType = GetDamageReductionAtDefense(defenseAmount) * GetDamageReductionForType(type);
	        float damageSecondaryType = GetDamageReductionForType(secondaryType, showText);
	        float totalDamageReduction = damageType * damageSecondaryType;
	        return TakeDamage(damage * damageMultiplier * totalDamageReduction);
		}
		else{
			if (showText)
				SpawnFlyingText(TextManager.GetText("AttackMissed", string.Empty), 0.5f);
			return 0;
		}
    }
	
	/// <summary>
	/// Called by an attacking creature who hit this. Plays the hit animation and returns the actual damage.
	///  
	/// </summary>
	/// <param name="originator">Creature. The one WHO IS DOING THE DAMAGE.</param>
	/// <param name="type">Type.</param>
	/// <param name="damage">Damage.</param>
	public virtual float OnHitByAttack(Creature originator, DamageType type, SecondaryDamageType secondaryType, float damage, float damageMultiplier)
    {
		float actualDamage = TakeDamage(type, secondaryType, damage, damageMultiplier, true);
		if (actualDamage > 0)
        {
            Representation.OnHit();
        }
		// Hits from itself, from a null originator or from a dead one skip attacker tracking, life
		// steal and reflection.
		if (originator != null && !originator.IsDead && originator != this) {
			Blackboard.Set (LastAttacker, originator);
			if (type == DamageType.PHYSICAL) {
				if (actualDamage > 0) {
					// Life steal and MARTYRS_SHIELD reflection apply only to physical hits that
					// dealt damage; technological hits use REFLECT instead and give no life steal.
					originator.StealLife (this, actualDamage);
					float reflectAmount = GetStat (Stat.MARTYRS_SHIELD);
					if (reflectAmount > 0) {
						// Passes the damage dealt and the reflect stat, multiplied by a crit roll
						// made by the originator, to SpawnInstantBullet.
						GetBattle().SpawnInstantBullet (originator, Position, originator, DamageType.PHYSICAL, SecondaryDamageType.NONE, actualDamage, 0, reflectAmount * originator.TryCrit(), MartyrsShieldAbility.Template);
					}
				}
			} else if (type == DamageType.TECHNOLOGICAL) {
				if (actualDamage > 0) {
					float reflectAmount = GetStat (Stat.REFLECT);
					if (reflectAmount > 0) {
						GetBattle().SpawnInstantBullet (originator, Position, originator, DamageType.TECHNOLOGICAL, SecondaryDamageType.NONE, actualDamage, 0, reflectAmount * originator.TryCrit(), ReflectAbility.Template);
					}
				}
			}
		}
		return actualDamage;
    }

    //Returns amount healed
    public virtual float Heal(float healing)
    {
        // Returns the hitpoints actually gained: healing 50 at 90 of 100 returns 10.
        return -TakeDamage(-healing);
    }

	public virtual void StealLife(Creature damagedCreature, float damageDealt)
	{
		// 40 damage dealt with LIFE_STEAL 0.25 heals 10; a zero or negative result does nothing.
		float stealAmount = damageDealt*GetStat(Stat.LIFE_STEAL);
		if (stealAmount > 0)
			Heal (stealAmount);
	}

	//So this makes it strictly stronger to have more defense, the formula is arbitrary and may be worth investigating
    public static float GetDamageReductionAtDefense(float defense)
    {
        // Returns the fraction of damage kept, 0.4^(defense/500): 500 defense gives 0.4 and 1000
        // gives 0.16. It reaches the 0.01 floor at about 2513 defense.
        return Mathf.Max(.01f, Mathf.Pow(.4f, defense / 500f));
    }
	
	/// <summary>
	/// Turns the combined reduction stat into a factor: a reduction of 0.6 keeps 0.4 of the damage.
	/// RAW ignores reductions.
	/// </summary>
	public float GetDamageReductionForType(DamageType type)
	{
		DamageType damageType = type;
		switch (damageType)
		{
		case DamageType.PHYSICAL:
			return 1 - GetStat(Stat.PHYSICAL_DAMAGE_REDUCTION);
		case DamageType.TECHNOLOGICAL:
			return 1 - GetStat(Stat.TECHNOLOGICAL_DAMAGE_REDUCTION);
		case DamageType.RAW:
			return 1;
		default:
			GameLogic.DebugLogError("Unknown damage type for damage reduction calculation:" + type.ToString());
			return 1;
		}
	}

    /// <summary>
    /// Looks up this creature's resistance to the secondary type and maps it to a damage factor.
    /// With showText it also spawns a label with lifetime 1 and offset 1.
    /// </summary>
    public float GetDamageReductionForType(SecondaryDamageType type, bool showText = false)
    {
        Resistance resistance = Resistances.Get(type);
        if (showText)
        {
            switch (resistance)
            {
                case Resistance.ABSORB:
                    SpawnFlyingText(TextManager.GetText("ResistanceAbsorb", string.Empty), 1, 1);
                    break;
                case Resistance.IMMUNE:
                    SpawnFlyingText(TextManager.GetText("ResistanceImmune", string.Empty), 1, 1);
                    break;
                case Resistance.VULNERABLE:
                    SpawnFlyingText(TextManager.GetText("ResistanceVulnerable", string.Empty), 1, 1);
                    break;
                case Resistance.WEAKNESS:
                    SpawnFlyingText(TextManager.GetText("ResistanceWeakness", string.Empty), 1, 1);
                    break;
                case Resistance.RESIST:
                    SpawnFlyingText(TextManager.GetText("ResistanceResist", string.Empty), 1, 1);
                    break;
            }
        }
        // global:: is needed because the Resistances field hides the type name here.
        return global::Resistances.GetDamageMultiplier(resistance);
    }

    /// <summary>
    /// Goes straight into the live list, so an effect added during the status tick loop is reached
    /// in that same pass.
    /// </summary>
    public void AddStatusEffect(IStatusEffect statusEffect)
    {
		StatusEffects.Add(statusEffect);
		statusEffect.SetUser(this);
    }

	/// <summary>
	/// Only queues the matches; they leave the list on the next RemoveDeadStatusEffects pass, which
	/// Tick runs only while the creature is alive.
	/// </summary>
	public void RemoveStatusEffectByType(StatusEffectType type)
	{
		for (int i = 0; i < StatusEffects.Count; i++) {
			if(StatusEffects[i].GetName() == type){
				StatusEffectsToRemove.Add(StatusEffects[i]);
                //No break; since we may want to remove multiple of the same type
			}
		}
    }
   
    /// <summary>
    /// Forwards the event to every non-null ability.
    /// </summary>
    public void HandleAnimationEvent(AnimationEvent animationEvent)
    {
        if (Abilities != null)
        {
            foreach (BattleAbility ability in Abilities)
            {
                if (ability != null)
                    ability.HandleAnimationEvent(animationEvent);
            }
        }
    }

    public void ZapTo(Vector3 position)
    {
        Representation.ZapTo(position);
    }

    public void MoveTo(Vector3 position, int milliSeconds, string variant = null)
    {
        Representation.MoveTo(position, milliSeconds, variant);
    }

    public void StopMoving()
    {
        Representation.StopMoving();
    }

    public void TurnTo(Vector3 position)
    {
        Representation.TurnTo(position);
    }

    public void AimAt(Vector3 position, int milliSeconds)
    {
        Representation.AimTowards(position, milliSeconds);
    }

    public void StopAiming()
    {
        Representation.StopAiming();
    }

    public Vector3 GetStatusEffectScale()
    {
        return Representation.GetStatusEffectScale();
    }

    /// <summary>
    /// Plays the strike animation on the representation; no damage is applied here.
    /// </summary>
    public void StrikeSlashFire(int milliseconds = 0, string variant = null)
    {
        Representation.Strike(milliseconds, variant);
    }

    public bool IsInAnimationState(CreatureAnimationState state, bool exact = false)
    {
        return Representation.IsInAnimationState(state, exact);
    }

    /// <summary>
    /// -1 until SetBattle receives a non-null battle, after which it holds the battle's millisecond
    /// clock at that moment.
    /// </summary>
    public int FirstTick = -1;

    /// <summary>
    /// Needs a battle and is skipped while simulating. The text appears 2 units above Position,
    /// shifted left by offset, under the Healthbars UI object.
    /// </summary>
    public void SpawnFlyingText(string text, float lifeTime = .5f, float offset = 0)
    {
        if (!GetBattle().IsSimulating)
		{
		    GameObject instance = ResourceManager.Instance.SpawnResource("Prefabs/Battle/UI/FlyingText");
		    if (instance)
		    {
		        instance.transform.SetParent(UIManager.Instance.Find("Healthbars").transform);
		        instance.transform.localScale = GameLogic.AutoLocalScale;
		        instance.transform.localPosition = Vector3.zero;
		        instance.GetComponent<FlyingTextScript>().Init(text, Position + Vector3.up * 2f + Vector3.left*offset, lifeTime);
		    }
		}
    }

    public virtual bool IsHero()
    {
        return false;
    }

    /// <summary>
    /// Heroes only. Each of the five colours drops one resource with probability equal to its BONUS
    /// stat, unless its RESTRICTION stat is positive. The rolls are independent, so several colours
    /// can drop in one call.
    /// </summary>
    public void GenerateBonusResources(Battle battle)
    {
        if (IsHero())
        {
            if (GetStat(Stat.RED_RESOURCE_RESTRICTION) <= 0 && Random.value < GetStat(Stat.RED_RESOURCE_BONUS))
            {
                battle.SpawnAbilityResourceDrop(AbilityResource.RED, 1, Position);
            }
            if (GetStat(Stat.YELLOW_RESOURCE_RESTRICTION) <= 0 && Random.value < GetStat(Stat.YELLOW_RESOURCE_BONUS))
            {
                battle.SpawnAbilityResourceDrop(AbilityResource.YELLOW, 1, Position);
            }
            if (GetStat(Stat.GREEN_RESOURCE_RESTRICTION) <= 0 && Random.value < GetStat(Stat.GREEN_RESOURCE_BONUS))
            {
                battle.SpawnAbilityResourceDrop(AbilityResource.GREEN, 1, Position);
            }
            if (GetStat(Stat.BLUE_RESOURCE_RESTRICTION) <= 0 && Random.value < GetStat(Stat.BLUE_RESOURCE_BONUS))
            {
                battle.SpawnAbilityResourceDrop(AbilityResource.BLUE, 1, Position);
            }
            if (GetStat(Stat.PURPLE_RESOURCE_RESTRICTION) <= 0 && Random.value < GetStat(Stat.PURPLE_RESOURCE_BONUS))
            {
                battle.SpawnAbilityResourceDrop(AbilityResource.PURPLE, 1, Position);
            }
        }
    }

	/// <summary>
	/// -1 means no value has been recorded yet, which ShowHitpointChanges treats as nothing to
	/// display.
	/// </summary>
	protected float LastHitpoints = -1;

    /// <summary>
    /// Starts full, at GADGET_CLIP_SIZE.
    /// </summary>
    public int AmmoInGadget = GADGET_CLIP_SIZE;
	
}
