/*
 * Keeps one shared registry of weapon templates keyed by name, plus a table of upgrade costs by
 * level and a running weapon ID counter. The constructor fills the cost table, then registers
 * every template from hard-coded stats: some written out directly, and most uncommon families
 * built by AddProceduralWeapons. Callers reach the data through Instance and turn a name key into
 * a new Weapon with Get or GenerateWeapon. GenerateWeapon also stamps each weapon with the next
 * sequential ID before hashing it. GetWeaponID and SetWeaponID read and restore that counter, and
 * Reset discards the whole instance so the next Instance access rebuilds it.
 */
using System.Collections.Generic;

/** These IDs are used for disambiguation of weapons. E.g., when sending refine results. */
public class WeaponDatabase
{
    /// <summary>
    /// Holds the last ID handed out, not the next one; it starts at 0, so the first weapon
    /// generated after construction gets 1. Only GetNextWeaponID and SetWeaponID change it.
    /// </summary>
    private int CurrentWeaponID;
    /// <summary>
    /// Keys run from 1 through 14 only, each mapping to a one-item list of ORICHALCUM cost; any
    /// other level is absent, so lookups outside that range need TryGetValue or ContainsKey. The
    /// field is public and mutable, so callers can alter the shared table.
    /// </summary>
    public Dictionary<int, List<ResourceCost>> WeaponUpgradeCosts;

	/// <summary>
	/// Created lazily by Instance and cleared by Reset.
	/// </summary>
	private static WeaponDatabase _Instance;
	/// <summary>
	/// Maps a name key such as "CommonRifle3" to the template that produces weapons of that name;
	/// filled only during construction.
	/// </summary>
	private Dictionary<string, IWeaponTemplate> WeaponTemplates;

	/// <summary>
	/// The cost table is filled before the templates, and WeaponTemplates must exist before
	/// LoadFromCode runs, because every Add writes into it.
	/// </summary>
	public WeaponDatabase ()
	{
        //The Weapon upgrade Costs are set here.
        WeaponUpgradeCosts = new Dictionary<int, List<ResourceCost>>();
        // Level 1 costs 10, and cost rises by 15 per level to 85 at level 6. Level 7 is 90, and
        // from there it rises by 15 again, reaching 195 at level 14.
        WeaponUpgradeCosts.Add(1,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,10)});
        WeaponUpgradeCosts.Add(2,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,25)});
        WeaponUpgradeCosts.Add(3,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,40)});
        WeaponUpgradeCosts.Add(4,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,55)});
        WeaponUpgradeCosts.Add(5,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,70)});
        WeaponUpgradeCosts.Add(6,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,85)});
        WeaponUpgradeCosts.Add(7,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,90)});
        WeaponUpgradeCosts.Add(8,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,105)});
        WeaponUpgradeCosts.Add(9,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,120)});
        WeaponUpgradeCosts.Add(10,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,135)});
        WeaponUpgradeCosts.Add(11,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,150)});
        WeaponUpgradeCosts.Add(12,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,165)});
        WeaponUpgradeCosts.Add(13,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,180)});
        WeaponUpgradeCosts.Add(14,new List<ResourceCost>{ new ResourceCost(ResourceType.ORICHALCUM,195)});

		WeaponTemplates = new Dictionary<string,IWeaponTemplate>();
		// Must come after the dictionary is assigned; otherwise the first Add would dereference
		// null.
		LoadFromCode ();
	}
	/// <summary>
	/// The first access runs the full constructor, including LoadFromCode and its call into
	/// PassiveAbilityDatabase. Later accesses return the same object until Reset is called.
	/// </summary>
	public static WeaponDatabase Instance {
		get {
			if (_Instance == null) {
				_Instance = new WeaponDatabase ();
			}
			return _Instance;
		}
	}

	/// <summary>
	/// After this, the next Instance access builds a fresh database, so the ID counter starts again
	/// at 0 unless SetWeaponID is called. Code still holding the old instance keeps using the old
	/// data.
	/// </summary>
	public static void Reset() {
		_Instance = null;
	}

	/// <summary>
	/// Wraps a fully specified weapon in OriginalWeaponTemplate and registers it under the weapon's
	/// own name key. The single-tier entries and every tier-1 weapon go through here.
	/// </summary>
	private void Add (Weapon weapon) {
		Add(weapon.GetNameKey(), new OriginalWeaponTemplate(weapon));
	}

	/// <summary>
	/// Uses the indexer rather than Dictionary.Add, so registering a name key a second time
	/// replaces the earlier template instead of throwing.
	/// </summary>
	private void Add (string nameKey, IWeaponTemplate weaponTemplate) {
		WeaponTemplates[nameKey] = weaponTemplate;
	}

	/// <summary>
	/// Generates with both bounds set to 1, where GenerateWeapon passes the caller's range. It
	/// assigns no ID and does not advance the counter. An unknown key returns null without logging.
	/// </summary>
	public Weapon Get (string nameKey) {
		IWeaponTemplate template = GetTemplate(nameKey);
		if(template != null) {
			Weapon result = template.Generate(1, 1);
			// The hash is set only after Generate has built the weapon, so it reflects the
			// finished object.
			result.SetHash(result.CalculateHash());
			return result;
		}
		return null;
	}

	/// <summary>
	/// Returns null for a name key with no template. A null key throws ArgumentNullException from
	/// TryGetValue.
	/// </summary>
	public IWeaponTemplate GetTemplate (string nameKey) {
		IWeaponTemplate weaponTemplate;
		if (WeaponTemplates.TryGetValue(nameKey, out weaponTemplate)) {
			return weaponTemplate;
		} else {
			return null;
		}
	}
	/// <summary>
	/// The min and max bounds go straight to the template's Generate and default to 0 and 1. Each
	/// successful call consumes exactly one ID. An unknown key logs an error and returns null
	/// without touching the counter.
	/// </summary>
	public Weapon GenerateWeapon(string nameKey, float min = 0f, float max = 1f)
	{
		IWeaponTemplate template = GetTemplate(nameKey);
		if(template != null)
		{
			Weapon result = template.Generate(min, max);
			// For example, if CurrentWeaponID is 41, this weapon gets 42 and the counter is left
			// at 42.
			result.SetID(GetNextWeaponID());
			// SetID runs before the hash is computed, so whatever CalculateHash reads includes the
			// assigned ID.
			result.SetHash(result.CalculateHash());
			return result;
		}
		
		GameLogic.DebugLogError("Could not find weaponTemplate with nameKey ("+nameKey+")");
		return null;
    }
    //The Next Weapon ID is given sequentially to the weapon to identify it in the database.
	private int GetNextWeaponID()
	{
		// Pre-increment: the counter is advanced first and the new value is returned, so no weapon
		// receives the starting value.
		CurrentWeaponID++;
		return CurrentWeaponID;
	}

	/// <summary>
	/// Reports the last ID issued. For example, after three GenerateWeapon calls on a fresh
	/// instance, this returns 3.
	/// </summary>
	public int GetWeaponID()
	{
		return CurrentWeaponID;
	}

	/// <summary>
	/// The next generated weapon gets id + 1. Setting a value lower than one already issued makes
	/// later weapons reuse earlier IDs, so a restored value should be at least the highest ID in
	/// use.
	/// </summary>
	public void SetWeaponID(int id)
	{
		CurrentWeaponID = id;
	}

	/// <summary>
	/// Registers families of four tiers per name. Tier 1 is a concrete Weapon with fixed base and
	/// per-level stats. Tiers 2 to 4 are SpreadWeaponTemplate entries taking minimum base, maximum
	/// base, minimum per-level and maximum per-level stats. The two constructors order their
	/// arguments differently: Weapon takes the stats before rarity, type and resource, while
	/// SpreadWeaponTemplate takes type, resource and rarity first.
	/// </summary>
	private void LoadFromCode () {
		// The handgun tiers all share tier 1's stats as their minimums. Tier 2 reaches 2.8 attack
		// and 3.43 science, tier 3 reaches 3.42 and 2.8, and tier 4 reaches 3.43 in both. The
		// upper ends of tiers 2 and 3 lean toward one stat each, while tier 4 has the highest
		// upper ends of the three.
		Add (new Weapon ("CommonHandgun1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 2), new Stats().Set(Stat.ATTACK, 1).Set(Stat.SCIENCE, 1), EquipmentRarity.COMMON, WeaponType.HANDGUN, AbilityResource.GREEN));
		Add ("CommonHandgun2", new SpreadWeaponTemplate("CommonHandgun2", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.HANDGUN, AbilityResource.GREEN, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 2), new Stats().Set(Stat.ATTACK, 2.8f).Set(Stat.SCIENCE, 3.43f), new Stats().Set(Stat.ATTACK, 1).Set(Stat.SCIENCE, 1), new Stats().Set(Stat.ATTACK, 1.3f).Set(Stat.SCIENCE, 1.72f), null));
		Add ("CommonHandgun3", new SpreadWeaponTemplate("CommonHandgun3", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.HANDGUN, AbilityResource.GREEN, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 2), new Stats().Set(Stat.ATTACK, 3.42f).Set(Stat.SCIENCE, 2.8f), new Stats().Set(Stat.ATTACK, 1).Set(Stat.SCIENCE, 1), new Stats().Set(Stat.ATTACK, 1.72f).Set(Stat.SCIENCE, 1.3f), null));
		Add ("CommonHandgun4", new SpreadWeaponTemplate("CommonHandgun4", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.HANDGUN, AbilityResource.GREEN, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 2), new Stats().Set(Stat.ATTACK, 3.43f).Set(Stat.SCIENCE, 3.43f), new Stats().Set(Stat.ATTACK, 1).Set(Stat.SCIENCE, 1), new Stats().Set(Stat.ATTACK, 1.72f).Set(Stat.SCIENCE, 1.72f), null));
		// The rifle family follows the same pattern. Tier 4's upper ends, 6.875 attack and 1.719
		// science, match the highest values tiers 2 and 3 each reach in one stat.
		Add (new Weapon ("CommonRifle1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 4f).Set(Stat.SCIENCE, 1f), new Stats().Set(Stat.ATTACK, 2f).Set(Stat.SCIENCE, 0.5f), EquipmentRarity.COMMON, WeaponType.RIFLE, AbilityResource.RED));
		Add ("CommonRifle2", new SpreadWeaponTemplate("CommonRifle2", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.RIFLE, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 4).Set(Stat.SCIENCE, 1), new Stats().Set(Stat.ATTACK, 6.875f).Set(Stat.SCIENCE, 1.4f), new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 0.5f), new Stats().Set(Stat.ATTACK, 3.44f).Set(Stat.SCIENCE, 0.66f), null));
		Add ("CommonRifle3", new SpreadWeaponTemplate("CommonRifle3", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.RIFLE, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 4).Set(Stat.SCIENCE, 1), new Stats().Set(Stat.ATTACK, 5.6f).Set(Stat.SCIENCE, 1.719f), new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 0.5f), new Stats().Set(Stat.ATTACK, 2.7f).Set(Stat.SCIENCE, 0.86f), null));
		Add ("CommonRifle4", new SpreadWeaponTemplate("CommonRifle4", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.RIFLE, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 4).Set(Stat.SCIENCE, 1), new Stats().Set(Stat.ATTACK, 6.875f).Set(Stat.SCIENCE, 1.719f), new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 0.5f), new Stats().Set(Stat.ATTACK, 3.44f).Set(Stat.SCIENCE, 0.86f), null));
		// Only a tier-1 entry exists for this name, so "CommonBlueRifle2" and above are not
		// registered. It uses the HUNTING_RIFLE type with the BLUE resource.
		Add (new Weapon ("CommonBlueRifle1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 1).Set(Stat.SCIENCE, 4), new Stats().Set(Stat.ATTACK, 1).Set(Stat.SCIENCE, 1.5f), EquipmentRarity.COMMON, WeaponType.HUNTING_RIFLE, AbilityResource.BLUE));
		// The hunting rifle family repeats the rifle family's numbers exactly, differing only in
		// type.
		Add (new Weapon ("CommonHuntingRifle1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 4f).Set(Stat.SCIENCE, 1f), new Stats().Set(Stat.ATTACK, 2f).Set(Stat.SCIENCE, 0.5f), EquipmentRarity.COMMON, WeaponType.HUNTING_RIFLE, AbilityResource.RED));
		Add ("CommonHuntingRifle2", new SpreadWeaponTemplate("CommonHuntingRifle2", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.HUNTING_RIFLE, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 4).Set(Stat.SCIENCE, 1), new Stats().Set(Stat.ATTACK, 6.875f).Set(Stat.SCIENCE, 1.4f), new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 0.5f), new Stats().Set(Stat.ATTACK, 3.44f).Set(Stat.SCIENCE, 0.66f), null));
		Add ("CommonHuntingRifle3", new SpreadWeaponTemplate("CommonHuntingRifle3", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.HUNTING_RIFLE, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 4).Set(Stat.SCIENCE, 1), new Stats().Set(Stat.ATTACK, 5.6f).Set(Stat.SCIENCE, 1.719f), new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 0.5f), new Stats().Set(Stat.ATTACK, 2.7f).Set(Stat.SCIENCE, 0.86f), null));
		Add ("CommonHuntingRifle4", new SpreadWeaponTemplate("CommonHuntingRifle4", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.HUNTING_RIFLE, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 4).Set(Stat.SCIENCE, 1), new Stats().Set(Stat.ATTACK, 6.875f).Set(Stat.SCIENCE, 1.719f), new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 0.5f), new Stats().Set(Stat.ATTACK, 3.44f).Set(Stat.SCIENCE, 0.86f), null));
	
	// The medical, blowdart and gadget families use identical stat numbers and differ only in type
	// and generated resource.
	Add (new Weapon ("CommonMedical1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), EquipmentRarity.COMMON, WeaponType.MEDICAL, AbilityResource.GREEN));
		Add ("CommonMedical2", new SpreadWeaponTemplate("CommonMedical2", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.MEDICAL, AbilityResource.GREEN, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 1.375f).Set(Stat.SCIENCE, 4.3f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), new Stats().Set(Stat.ATTACK, 0.69f).Set(Stat.SCIENCE, 2.1f), null));
		Add ("CommonMedical3", new SpreadWeaponTemplate("CommonMedical3", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.MEDICAL, AbilityResource.GREEN, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 1.1f).Set(Stat.SCIENCE, 5.5f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), new Stats().Set(Stat.ATTACK, 0.55f).Set(Stat.SCIENCE, 2.75f), null));
		Add ("CommonMedical4", new SpreadWeaponTemplate("CommonMedical4", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.MEDICAL, AbilityResource.GREEN, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 1.375f).Set(Stat.SCIENCE, 5.5f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), new Stats().Set(Stat.ATTACK, 0.69f).Set(Stat.SCIENCE, 2.75f), null));
	
	Add (new Weapon ("CommonBlowdart1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), EquipmentRarity.COMMON, WeaponType.BLOWDART, AbilityResource.GREEN));
		Add ("CommonBlowdart2", new SpreadWeaponTemplate("CommonBlowdart2", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.BLOWDART, AbilityResource.GREEN, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 1.375f).Set(Stat.SCIENCE, 4.3f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), new Stats().Set(Stat.ATTACK, 0.69f).Set(Stat.SCIENCE, 2.1f), null));
		Add ("CommonBlowdart3", new SpreadWeaponTemplate("CommonBlowdart3", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.BLOWDART, AbilityResource.GREEN, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 1.1f).Set(Stat.SCIENCE, 5.5f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), new Stats().Set(Stat.ATTACK, 0.55f).Set(Stat.SCIENCE, 2.75f), null));
		Add ("CommonBlowdart4", new SpreadWeaponTemplate("CommonBlowdart4", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.BLOWDART, AbilityResource.GREEN, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 1.375f).Set(Stat.SCIENCE, 5.5f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), new Stats().Set(Stat.ATTACK, 0.69f).Set(Stat.SCIENCE, 2.75f), null));
	
	Add (new Weapon ("CommonGadget1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), EquipmentRarity.COMMON, WeaponType.GADGET, AbilityResource.RED));
		Add ("CommonGadget2", new SpreadWeaponTemplate("CommonGadget2", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.GADGET, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 1.375f).Set(Stat.SCIENCE, 4.3f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), new Stats().Set(Stat.ATTACK, 0.69f).Set(Stat.SCIENCE, 2.1f), null));
		Add ("CommonGadget3", new SpreadWeaponTemplate("CommonGadget3", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.GADGET, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 1.1f).Set(Stat.SCIENCE, 5.5f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), new Stats().Set(Stat.ATTACK, 0.55f).Set(Stat.SCIENCE, 2.75f), null));
		Add ("CommonGadget4", new SpreadWeaponTemplate("CommonGadget4", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.GADGET, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 0.8f).Set(Stat.SCIENCE, 3.2f), new Stats().Set(Stat.ATTACK, 1.375f).Set(Stat.SCIENCE, 5.5f), new Stats().Set(Stat.ATTACK, 0.4f).Set(Stat.SCIENCE, 1.6f), new Stats().Set(Stat.ATTACK, 0.69f).Set(Stat.SCIENCE, 2.75f), null));
	
	// Science is 0 at both ends of every range in this family, so sniper weapons registered here
	// carry no science.
	Add (new Weapon ("CommonSniper1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 7f).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 3.5f).Set(Stat.SCIENCE, 0f), EquipmentRarity.COMMON, WeaponType.SNIPER, AbilityResource.RED));
		Add ("CommonSniper2", new SpreadWeaponTemplate("CommonSniper2", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.SNIPER, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 7f).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 12.03f).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 3.5f).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 6.02f).Set(Stat.SCIENCE, 0f), null));
		Add ("CommonSniper3", new SpreadWeaponTemplate("CommonSniper3", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.SNIPER, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 7f).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 10).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 3.5f).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 4.7f).Set(Stat.SCIENCE, 0f), null));
		Add ("CommonSniper4", new SpreadWeaponTemplate("CommonSniper4", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.SNIPER, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 7f).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 12.03f).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 3.5f).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 6.02f).Set(Stat.SCIENCE, 0f), null));
	
	// The laser family starts balanced at 3 attack and 3 science. Tier 4's upper ends are 5.16 in
	// both stats, and tiers 2 and 3 reach 5.16 in one stat and 4 in the other.
	Add (new Weapon ("CommonLaser1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 3.0f).Set(Stat.SCIENCE, 3.0f), new Stats().Set(Stat.ATTACK, 1.5f).Set(Stat.SCIENCE, 1.5f), EquipmentRarity.COMMON, WeaponType.LASER, AbilityResource.RED));
		Add ("CommonLaser2", new SpreadWeaponTemplate("CommonLaser2", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.LASER, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 3.0f).Set(Stat.SCIENCE, 3.0f), new Stats().Set(Stat.ATTACK, 5.16f).Set(Stat.SCIENCE, 4f), new Stats().Set(Stat.ATTACK, 1.5f).Set(Stat.SCIENCE, 1.5f), new Stats().Set(Stat.ATTACK, 2.58f).Set(Stat.SCIENCE, 2f), null));
		Add ("CommonLaser3", new SpreadWeaponTemplate("CommonLaser3", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.LASER, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 3.0f).Set(Stat.SCIENCE, 3.0f), new Stats().Set(Stat.ATTACK, 4.0f).Set(Stat.SCIENCE, 5.16f), new Stats().Set(Stat.ATTACK, 1.5f).Set(Stat.SCIENCE, 1.5f), new Stats().Set(Stat.ATTACK, 2f).Set(Stat.SCIENCE, 2.58f), null));
	Add ("CommonLaser4", new SpreadWeaponTemplate("CommonLaser4", "assets://weapons-icons/weapon_ph_icon", null, WeaponType.LASER, AbilityResource.RED, EquipmentRarity.COMMON, new Stats().Set(Stat.ATTACK, 3.0f).Set(Stat.SCIENCE, 3.0f), new Stats().Set(Stat.ATTACK, 5.16f).Set(Stat.SCIENCE, 5.16f), new Stats().Set(Stat.ATTACK, 1.5f).Set(Stat.SCIENCE, 1.5f), new Stats().Set(Stat.ATTACK, 2.58f).Set(Stat.SCIENCE, 2.58f), null));
			
		
		// Fill out the rest of the tiers
		AddProceduralWeapons ("CommonShotgun", 6.0f, 10.3f, 3.0f, 5.16f, 0, 0, 0, 0, EquipmentRarity.COMMON, WeaponType.SHOTGUN, AbilityResource.YELLOW);
		// Passes an explicit icon path, while most other procedural families leave iconName null.
		AddProceduralWeapons ("CommonBomb", 2.4f, 4.125f, 1.2f, 2.06f, 0.6f, 1.03f, 0.3f, 0.52f, EquipmentRarity.COMMON, WeaponType.BOMB, AbilityResource.YELLOW, "assets://weapons-icons/pb_icon");
		// Worked example of the helper's spread. Tier 2's attack upper end is 0.6875, and its
		// science upper end is (1.6 + 2.75) / 2 = 2.175. Tier 3's attack upper end is (0.4 +
		// 0.6875) / 2 = 0.54375, and its science upper end is 2.75. Tier 4 takes 0.6875 and 2.75.
		AddProceduralWeapons ("CommonChemical", 0.4f, 0.6875f, 0.2f, 0.34f, 1.6f, 2.75f, 0.8f, 1.38f, EquipmentRarity.COMMON, WeaponType.CHEMICAL, AbilityResource.GREEN);
		AddProceduralWeapons ("CommonThrown", 0.8f, 1.375f, 0.4f, 0.69f, 0.2f, 0.34375f, 0.1f, 0.17f, EquipmentRarity.COMMON, WeaponType.THROWN, AbilityResource.RED);
		// Uncommon families reuse the same helper with UNCOMMON rarity. Here attack and science
		// share identical ranges.
		AddProceduralWeapons ("UncommonHandgun", 2.813f, 5, 1.41f, 2.5f, 2.813f, 5, 1.41f, 2.5f, EquipmentRarity.UNCOMMON, WeaponType.HANDGUN, AbilityResource.GREEN);
		AddProceduralWeapons ("UncommonRifle", 5.625f, 10, 2.0f, 5, 1.4f, 2.5f, 0.5f, 1.25f, EquipmentRarity.UNCOMMON, WeaponType.RIFLE, AbilityResource.RED);
		// Medical and gadget again share every number and differ only in type and resource.
		AddProceduralWeapons ("UncommonMedical", 1.125f, 2.0f, 0.4f, 1.0f, 4.5f, 8.0f, 1.6f, 4.0f, EquipmentRarity.UNCOMMON, WeaponType.MEDICAL, AbilityResource.GREEN);
		AddProceduralWeapons ("UncommonGadget", 1.125f, 2.0f, 0.4f, 1.0f, 4.5f, 8.0f, 1.6f, 4.0f, EquipmentRarity.UNCOMMON, WeaponType.GADGET, AbilityResource.RED);
		// With both science bounds at 0, every averaged science value is also 0, so all four tiers
		// carry zero science.
		AddProceduralWeapons ("UncommonSniper", 9.84f, 17.5f, 3.5f, 8.75f, 0, 0, 0, 0, EquipmentRarity.UNCOMMON, WeaponType.SNIPER, AbilityResource.RED);
		AddProceduralWeapons ("UncommonLaser", 4.219f, 7.5f, 1.5f, 3.75f, 4.219f, 7.5f, 1.5f, 3.75f, EquipmentRarity.UNCOMMON, WeaponType.LASER, AbilityResource.RED);
		AddProceduralWeapons ("UncommonShotgun", 8.44f, 15.0f, 3.0f, 7.5f, 0, 0, 0, 0, EquipmentRarity.UNCOMMON, WeaponType.SHOTGUN, AbilityResource.YELLOW);
		AddProceduralWeapons ("UncommonBomb", 3.375f, 6f, 1.2f, 3.0f, 0.844f, 1.5f, 0.3f, 0.75f, EquipmentRarity.UNCOMMON, WeaponType.BOMB, AbilityResource.YELLOW, "assets://weapons-icons/pb_icon");
		// Generates the RED resource, while CommonChemical generates GREEN.
		AddProceduralWeapons ("UncommonChemical", 0.563f, 1.0f, 0.2f, 0.5f, 2.25f, 4f, 0.8f, 2f, EquipmentRarity.UNCOMMON, WeaponType.CHEMICAL, AbilityResource.RED);
		AddProceduralWeapons ("UncommonThrown", 1.125f, 2.0f, 0.4f, 1.0f, 0.281f, 0.5f, 0.1f, 0.25f, EquipmentRarity.UNCOMMON, WeaponType.THROWN, AbilityResource.RED);

		
		// These three names are registered as single tier-1 entries, with no procedural or spread
		// tiers.
		Add (new Weapon ("ExoticHandgun1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 10).Set(Stat.SCIENCE, 0f), new Stats().Set(Stat.ATTACK, 2).Set(Stat.SCIENCE, 1), EquipmentRarity.EXOTIC, WeaponType.HANDGUN, AbilityResource.RED));
		Add (new Weapon("MythicalChemical1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 50).Set(Stat.SCIENCE, 99), new Stats().Set(Stat.ATTACK, 5).Set(Stat.SCIENCE, 21), EquipmentRarity.MYTHICAL, WeaponType.CHEMICAL, AbilityResource.RED));
		// Uses a longer Weapon constructor with two extra arguments, one of them a passive looked
		// up by name. That lookup runs PassiveAbilityDatabase.Instance inside this constructor, so
		// building WeaponDatabase also touches that other database.
		Add (new Weapon("MythicalLaser1", "assets://weapons-icons/weapon_ph_icon", null, new Stats().Set(Stat.ATTACK, 80).Set(Stat.SCIENCE, 60), new Stats().Set(Stat.ATTACK, 20).Set(Stat.SCIENCE, 15), EquipmentRarity.MYTHICAL, WeaponType.LASER, AbilityResource.RED, 1, PassiveAbilityDatabase.Instance.Get ("PowerOfJustice")));


	}

	/// <summary>
	/// Builds a four-tier family from the name prefix by appending "1" to "4". Tier 1 is fixed at
	/// the minimum values. Tier 2 spans up to the maximum attack but only the midpoint of science,
	/// tier 3 does the reverse, and tier 4 spans the full ranges in both stats. Base and per-level
	/// stats follow the same rule.
	/// </summary>
	private void AddProceduralWeapons (string nameKeyWithoutNumber, float minBaseAttack, float maxBaseAttack, float minAttackPerLevel, float maxAttackPerLevel, float minBaseScience, float maxBaseScience, float minSciencePerLevel, float maxSciencePerLevel, EquipmentRarity rarity, WeaponType type, AbilityResource generatedResource, string iconName = null) {
		// Tier 1 passes only the minimum base and per-level values, so it has no spread. The
		// argument order here is the Weapon constructor's, not SpreadWeaponTemplate's.
		Add (new Weapon(nameKeyWithoutNumber + "1", iconName, null, new Stats().Set(Stat.ATTACK, minBaseAttack).Set(Stat.SCIENCE, minBaseScience), new Stats().Set(Stat.ATTACK, minAttackPerLevel).Set(Stat.SCIENCE, minSciencePerLevel), rarity, type, generatedResource));
		// Tier 2's upper science values are the midpoints of the given ranges. For example,
		// UncommonRifle's base science upper end is (1.4 + 2.5) / 2 = 1.95.
		Add (nameKeyWithoutNumber + "2", new SpreadWeaponTemplate(nameKeyWithoutNumber + "2", iconName, null, type, generatedResource, rarity, new Stats().Set(Stat.ATTACK, minBaseAttack).Set(Stat.SCIENCE, minBaseScience), new Stats().Set(Stat.ATTACK, maxBaseAttack).Set(Stat.SCIENCE, (minBaseScience + maxBaseScience) / 2), 
			new Stats().Set(Stat.ATTACK, minAttackPerLevel).Set(Stat.SCIENCE, minSciencePerLevel), new Stats().Set(Stat.ATTACK, maxAttackPerLevel).Set(Stat.SCIENCE, (minSciencePerLevel + maxSciencePerLevel) / 2), null));
		// Tier 3 mirrors tier 2. Attack upper ends become midpoints, so UncommonRifle's base
		// attack upper end is (5.625 + 10) / 2 = 7.8125, and science reaches its full maximum.
		Add (nameKeyWithoutNumber + "3", new SpreadWeaponTemplate(nameKeyWithoutNumber + "3", iconName, null, type, generatedResource, rarity, new Stats().Set(Stat.ATTACK, minBaseAttack).Set(Stat.SCIENCE, minBaseScience), new Stats().Set(Stat.ATTACK, (minBaseAttack + maxBaseAttack) / 2).Set(Stat.SCIENCE, maxBaseScience), 
			new Stats().Set(Stat.ATTACK, minAttackPerLevel).Set(Stat.SCIENCE, minSciencePerLevel), new Stats().Set(Stat.ATTACK, (minAttackPerLevel + maxAttackPerLevel) / 2).Set(Stat.SCIENCE, maxSciencePerLevel), null));
		// Tier 4 uses every maximum unchanged, so its upper ends are never below those of tiers 2
		// and 3 whenever each maximum is at least its minimum.
		Add (nameKeyWithoutNumber + "4", new SpreadWeaponTemplate(nameKeyWithoutNumber + "4", iconName, null, type, generatedResource, rarity, new Stats().Set(Stat.ATTACK, minBaseAttack).Set(Stat.SCIENCE, minBaseScience), new Stats().Set(Stat.ATTACK, maxBaseAttack).Set(Stat.SCIENCE, maxBaseScience), 
			new Stats().Set(Stat.ATTACK, minAttackPerLevel).Set(Stat.SCIENCE, minSciencePerLevel), new Stats().Set(Stat.ATTACK, maxAttackPerLevel).Set(Stat.SCIENCE, maxSciencePerLevel), null));
	}
}
