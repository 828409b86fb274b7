/*
 * Holds one player's saved progress: a resource purse, the hero roster, a fixed-length party, and
 * owned weapons and abilities. State is built either by LoadFromJSON from a save or by
 * InitFirstTime for a new game, and SaveToJSON writes it back. Every resource change is meant to
 * go through AddResources, which keeps ResourceHash in step with Resources. If the two differ,
 * reads return zero and saving throws. Party slots are never removed: an empty slot holds a
 * placeholder Hero with status EMPTY and ID -(slot+1), and the party methods rebuild these
 * placeholders whenever heroes move.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player {

	/// <summary>
	/// Purse whose hash is checked against ResourceHash before every read and save.
	/// </summary>
	private Money Resources;
	private string ResourceHash;
	private List<Hero> Heroes;
	/// <summary>
	/// Fixed-length list of party slots; empty slots hold EMPTY placeholders rather than null.
	/// </summary>
	private List<Hero> CurrentParty;
	/// <summary>
	/// Keyed by weapon name key, so at most one instance per weapon kind is owned.
	/// </summary>
	private Dictionary<string, Weapon> OwnedWeapons;
	/// <summary>
	/// Keyed by ability ID; a duplicate unlock ranks up the stored entry instead of adding one.
	/// </summary>
	private Dictionary<int, ActiveAbility> OwnedAbilities;
	private List<ShopItem> ShopItems;
	/// <summary>
	/// Multiplier applied to party XP; reset to 1 once XPBoostItem reports expiry.
	/// </summary>
	private float XPBoost = 1f;
	private ShopItem XPBoostItem;
	private AbilityResources AbilityResources;

	public Player() {}
	/// <summary>
	/// Shortcut to the player held by GameLogic, which AutoCompleteParty uses for ability lookups.
	/// </summary>
	public static Player Instance {
		get {
			return GameLogic.Instance.Player;
		}
	}

	/// <summary>
	/// Replaces all state from a save node, recomputing the resource hash from the loaded purse.
	/// </summary>
	public void LoadFromJSON(JSONNode json) {
		Resources = Money.FromJSON(json["resources"]);
		ResourceHash = Resources.CalculateHash();

		OwnedAbilities = LoadUnlockedAbilities(json["abilities"].AsArray);

		// Load current weapon before weapons
		WeaponDatabase.Instance.SetWeaponID(json["currentWeaponID"].AsInt);

		OwnedWeapons = LoadUnlockedWeapons(json["weapons"].AsArray);
		// Heroes must be loaded before the party, because LoadCurrentParty resolves saved IDs
		// through GetHeroByID on this list.
		Heroes = LoadUnlockedHeroes(json["heroes"].AsArray);
		// Sorts by unlock status first, then name, so heroes with the same status are listed
		// alphabetically.
		Heroes = Heroes.OrderBy(a => a.GetUnlockStatus()).ThenBy(a => a.GetName()).ToList();
		CurrentParty = LoadCurrentParty(json["party"].AsArray);
		// Older saves without this key leave AbilityResources null.
		AbilityResources = LoadAbilityResources(json["abilityResources"] != null ? json["abilityResources"].AsObject : null);
	}

	public JSONNode SaveToJSON() {
		// Refuses to save a purse that was changed without going through AddResources.
		if (ResourceHash != Resources.CalculateHash()) {
			throw new InvalidHashException();
		}

		JSONNode json = new JSONClass();
		
		json["resources"] = Resources.ToJSON();

		JSONArray party = new JSONArray();
		foreach (Hero currentHero in CurrentParty) {
			// Writing at index Count appends; empty slots are saved as their negative IDs, which
			// LoadCurrentParty turns back into placeholders.
			party[party.Count].AsInt = currentHero.GetID();
		}
		json["party"] = party;
		
		JSONArray heroes = new JSONArray();
		foreach (Hero hero in Heroes) {
			// Only owned heroes are saved; teasers are rebuilt from HeroDatabase on load.
			if (hero.GetUnlockStatus() == UnlockStatus.PARTY || hero.GetUnlockStatus() == UnlockStatus.OWNED) {
				heroes.Add(hero.ToJSON());
			}
		}
		json["heroes"] = heroes;
		
		json["currentWeaponID"].AsInt = WeaponDatabase.Instance.GetWeaponID();
		
		JSONArray weapons = new JSONArray();
		foreach (Weapon weapon in OwnedWeapons.Values) {
			weapons.Add(weapon.ToJSON());
		}
		json["weapons"] = weapons;
		
		JSONArray abilities = new JSONArray();
		foreach (ActiveAbility item in OwnedAbilities.Values) {
			abilities.Add(item.ToJSON());
		}
		json["abilities"] = abilities;

		json["abilityResources"] = AbilityResources == null ? null : AbilityResources.ToJSON();

		return json;
	}

	/// <summary>
	/// Returns the saved heroes followed by the teasers from HeroDatabase.
	/// </summary>
	private List<Hero> LoadUnlockedHeroes(JSONArray heroes) {
		List<Hero> _heroes = new List<Hero>();
		// Add the unlocked heroes
		foreach (JSONNode json in heroes) {
			_heroes.Add(Hero.FromJSON(json));
		}

		// Add the teasers
		_heroes.AddRange(HeroDatabase.Instance.GetTeasedHeroes());
		return _heroes;
	}

	private Dictionary<int, ActiveAbility> LoadUnlockedAbilities(JSONArray abilities) {
		Dictionary<int, ActiveAbility> _abilities = new Dictionary<int, ActiveAbility>();

		// Add the unlocked abilities
		foreach (JSONNode json in abilities) {
			ActiveAbility item = ActiveAbility.FromJSON(json);
			// Dictionary.Add throws if two saved abilities share an ID.
			_abilities.Add(item.GetID(), item);
		}

		return _abilities;
	}

	private Dictionary<string, Weapon> LoadUnlockedWeapons(JSONArray weapons) {
		Dictionary<string, Weapon> _weapons = new Dictionary<string, Weapon>();

		// Add the unlocked weapon
		foreach (JSONNode json in weapons) {
			Weapon weapon = Weapon.FromJSON(json);
			// Dictionary.Add throws if two saved weapons share a name key.
			_weapons.Add(weapon.GetNameKey(), weapon);
		}

		return _weapons;
	}

	private List<Hero> LoadCurrentParty(JSONArray heroes) {
		List<Hero> heroesList = new List<Hero>();
		foreach (JSONNode json in heroes) {
			// Negative values mark empty slots, and the stored value is reused as the placeholder
			// ID. Non-negative IDs not found among Heroes yield a null slot.
			if (json.AsInt < 0) {
				heroesList.Add(new Hero(json, UnlockStatus.EMPTY, json.AsInt));
			} else {
				Hero hero = GetHeroByID(json.AsInt);
				heroesList.Add(hero);
			}
		}
		return heroesList;
	}

	/// <summary>
	/// New-game setup: an empty purse and a three-slot party with the starting hero in the middle
	/// slot.
	/// </summary>
	public void InitFirstTime() {
		Resources = new Money();
		ResourceHash = Resources.CalculateHash();

		OwnedWeapons = new Dictionary<string, Weapon>();
		OwnedAbilities = OwnedAbilities = new Dictionary<int, ActiveAbility>();
		Heroes = new List<Hero>();
		CurrentParty = new List<Hero>();

		string[] firstUnlockedHeroNames = {null, "Agent", null};
		for (int i = 0; i < firstUnlockedHeroNames.Length; i++) {
			if (firstUnlockedHeroNames[i] == null) {
				// Slots 0 and 2 become placeholders with IDs -1 and -3.
				CurrentParty.Add(new Hero(i.ToString(), UnlockStatus.EMPTY, -(i + 1)));
			} else {
				Hero hero = HeroDatabase.Instance.Get(firstUnlockedHeroNames[i]);
				CurrentParty.Add(hero);
				InitFirstTimeHero(hero);
				Heroes.Add(hero);
			}
		}

		// Add the teasers
		Heroes.AddRange(HeroDatabase.Instance.GetTeasedHeroes());

		Heroes = Heroes.OrderBy(a => a.GetUnlockStatus()).ThenBy(a => a.GetName()).ToList();
	}

	/// <summary>
	/// Marks the hero as in the party and registers a fresh copy of its template weapon and initial
	/// abilities as owned items equipped on it.
	/// </summary>
	private void InitFirstTimeHero(Hero hero) {
		// Set status
		hero.SetUnlockStatus(UnlockStatus.PARTY);

		// Add Weapon
		Weapon firstHeroWeapon = WeaponDatabase.Instance.GenerateWeapon(hero.GetWeapon().GetNameKey(), 0f, 1f);
		// If GenerateWeapon returns null, the hero keeps its existing weapon and nothing is added
		// to OwnedWeapons.
		if (firstHeroWeapon != null) {
			hero.SetWeapon(firstHeroWeapon);
			OwnedWeapons.Add(firstHeroWeapon.GetNameKey(), firstHeroWeapon);
		}

		// Add Abilities
		for (int i = 0; i < 3; i++) {
			string nameKey = hero.GetInitialAbility(i);
			if (nameKey != null) {
				ActiveAbility firstHeroSpecial = ActiveAbility.FromTemplate(AbilityDatabase.Instance.Get(nameKey));
				hero.SetAbility(firstHeroSpecial, i); 
				OwnedAbilities.Add(firstHeroSpecial.GetID(), firstHeroSpecial);
			}
		}
	}

	/// <summary>
	/// Puts hero into the slot now held by partyHero. The roster entry with hero's ID is marked
	/// PARTY, and the old occupant goes back to OWNED unless it was an empty placeholder. Nothing
	/// changes if partyHero is not in the party. If hero is not in Heroes, the slot keeps its
	/// occupant, but that occupant can still be set to OWNED.
	/// </summary>
	public void AddHeroToParty(Hero partyHero, Hero hero) {
		int position = 0;
		for (; position < CurrentParty.Count; position++) {
			if (CurrentParty[position] != null && CurrentParty[position].GetID() == partyHero.GetID()) {
				for (int i = 0; i < Heroes.Count; i++) {
					if (Heroes[i] != null && Heroes[i].GetID() == hero.GetID()) {
						Heroes[i].SetUnlockStatus(UnlockStatus.PARTY);
						CurrentParty[position] = Heroes[i];
					}
					if (partyHero.GetUnlockStatus() != UnlockStatus.EMPTY && Heroes[i] != null && Heroes[i].GetID() == partyHero.GetID()) {
						Heroes[i].SetUnlockStatus(UnlockStatus.OWNED);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Swaps the slots of two party members found by ID. An empty placeholder is rebuilt for its
	/// new slot so its ID keeps matching -(slot+1). For example, heroOne in slot 0 and an empty
	/// heroTwo in slot 2 give slot 0 a new placeholder with ID -1, and slot 2 gets heroOne.
	/// </summary>
	public void SwitchHeroPlacesInParty(Hero heroOne, Hero heroTwo) {
		int position = 0;
		for (; position < CurrentParty.Count; position++) {
			if (CurrentParty[position] != null && CurrentParty[position].GetID() == heroOne.GetID()) {
				int otherPosition = 0;
				for (; otherPosition < CurrentParty.Count; otherPosition++) {
					if (CurrentParty[otherPosition] != null && CurrentParty[otherPosition].GetID() == heroTwo.GetID()) {
						// Copy these heros, set as empty if the hero is empty
						if (heroTwo.GetUnlockStatus() == UnlockStatus.EMPTY) {
							heroTwo = new Hero(position.ToString(), UnlockStatus.EMPTY, -1 * (position + 1));
						}
						CurrentParty[position] = heroTwo;

						if (heroOne.GetUnlockStatus() == UnlockStatus.EMPTY) {
							heroOne = new Hero(otherPosition.ToString(), UnlockStatus.EMPTY, -1 * (otherPosition + 1));
						}
						CurrentParty[otherPosition] = heroOne;

						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false when no slot holds the hero's ID. An empty placeholder that is removed is
	/// simply replaced by a fresh one.
	/// </summary>
	public bool RemoveHeroFromParty(Hero hero) {
		for (int position = 0; position < CurrentParty.Count; position++) {
			if (CurrentParty[position] != null && CurrentParty[position].GetID() == hero.GetID()) {
				for (int i = 0; i < Heroes.Count; i++) {
					if (Heroes[i] != null && Heroes[i].GetID() == hero.GetID()) {
						Heroes[i].SetUnlockStatus(UnlockStatus.OWNED);
					}
				}

				// Removing the hero in slot 1, for example, leaves a placeholder with ID -2.
				CurrentParty[position] = new Hero(position.ToString(), UnlockStatus.EMPTY, -1 * (position + 1));
				return true;
			}
		}
		return false;
	}

	// Returns -1 when the hero isn't in the party
	public int GetHeroIndexInParty(Hero hero) {
		for (int index = 0; index < CurrentParty.Count; index++) {
			if (CurrentParty[index] != null && CurrentParty[index].GetID() == hero.GetID()) {
				return index;
			}
		}
		return -1;
	}

	/// <summary>
	/// Only acts on roster entries that are BUYABLE or LOCKED, so unlocking an already owned hero
	/// does nothing.
	/// </summary>
	public void UnlockHero(Hero hero) {
		foreach (Hero _hero in Heroes) {
			if (_hero.GetID() == hero.GetID()) {
				if (_hero.GetUnlockStatus() == UnlockStatus.BUYABLE || _hero.GetUnlockStatus() == UnlockStatus.LOCKED) {
					_hero.SetUnlockStatus(UnlockStatus.OWNED);
					_hero.IsNew = true;
					MainMenuLogic.Instance.UpdateDisplayedNewCounts();

					if (_hero.GetWeapon() != null) {
						// AddEquipment returns the instance kept in OwnedWeapons; if that weapon
						// kind was already owned, it ranks up or is refunded instead.
						Weapon heroStarterWeapon = AddEquipment(WeaponDatabase.Instance.GenerateWeapon(_hero.GetWeapon().GetNameKey(), 0f, 1f));
						// The hero gets the starter weapon only when no other hero is using it;
						// otherwise it starts unarmed.
						_hero.SetWeapon(GetHeroUsingEquipment(heroStarterWeapon) == null ? heroStarterWeapon : null);
					}

					// Add Starter Abilities -----------
					for (int i = 0; i < 3; i++) {
						string nameKey = hero.GetInitialAbility(i);
						if (nameKey != null) {
							ActiveAbility starterAbility = ActiveAbility.FromTemplate(AbilityDatabase.Instance.Get(nameKey));
							hero.SetAbility(null, i); 
							// Goes through UnlockAbility, so a duplicate starter ability ranks up
							// the owned one or is refunded at max rank.
							UnlockAbility(starterAbility);
						}
					}
					HeroDialogs.ShowHeroUnlocked(_hero);
				}
			}
		}
	}

	/// <summary>
	/// New abilities are stored and flagged new. A duplicate ID ranks up the stored entry, and at
	/// max rank the incoming copy is refunded. Each path schedules a save.
	/// </summary>
	public void UnlockAbility(ActiveAbility ability) {
		ActiveAbility existingAbility;
		if (OwnedAbilities.TryGetValue(ability.GetID(), out existingAbility)) {
			if (existingAbility.HasReachedMaxRank()) {
				DestroyAbility(ability);
			} else {
				existingAbility.RankUp();
			}
		} else {
			ability.IsNew = true;
			OwnedAbilities.Add(ability.GetID(), ability);
			MainMenuLogic.Instance.UpdateDisplayedNewCounts();
		}

		GameLogic.Instance.ScheduleSaveGame();
	}

	/// <summary>
	/// Linear search of the roster; returns null when no hero has the ID.
	/// </summary>
	public Hero GetHeroByID(int id) {
		foreach (Hero hero in Heroes) {
			if (hero.GetID() == id) {
				return hero;
			}
		}
		return null;
	}

	/// <summary>
	/// Treats a hash mismatch as having nothing. An empty cost list is affordable.
	/// </summary>
	public bool HasResources(List<ResourceCost> costs) {
		if (ResourceHash != Resources.CalculateHash()) {
			return false;
		}

		foreach (ResourceCost cost in costs) {
			if (cost.GetAmount() > Resources.Get(cost.GetResourceType())) {
				return false;
			}
		}
		return true;
	}

	public int GetResource(ResourceType resourceType) {
		if (ResourceHash != Resources.CalculateHash()) {
			return 0;
		}
		return Resources.Get(resourceType);
	}

	public void AddResources(ResourceType resource, int amount) {
		// The hash is checked before the change; if it was already out of step, it stays out of
		// step after the add.
		bool validHash = false || ResourceHash == Resources.CalculateHash();
		Resources.Add(resource, amount);
		if (validHash) { // If the hash was valid before, its ok to update it.
			ResourceHash = Resources.CalculateHash();
		}
		MainMenuLogic.Instance.ShowResources();

		GameLogic.Instance.ScheduleSaveGame();
	}

	/// <summary>
	/// Returns the owned instance for this name key. When the key is new and the item is not a
	/// Weapon, it is not stored and null is returned.
	/// </summary>
	public Weapon AddEquipment(Equipment equipment) {
		Weapon existingEquipment;
		if (OwnedWeapons.TryGetValue(equipment.GetNameKey(), out existingEquipment)) {
			if (existingEquipment.HasReachedMaxRank()) {
				DestroyEquipment(equipment);
			} else {
				existingEquipment.RankUp();
			}
		} else {
			equipment.IsNew = true;
			if (equipment is Weapon) {
				OwnedWeapons.Add(equipment.GetNameKey(), (Weapon)equipment);
				existingEquipment = (Weapon)equipment;
			}
			MainMenuLogic.Instance.UpdateDisplayedNewCounts();
		}

		GameLogic.Instance.ScheduleSaveGame();

		return existingEquipment;
	}

	/// <summary>
	/// Only weapons give a refund; other equipment is discarded with nothing back.
	/// </summary>
	public void DestroyEquipment(Equipment equipment) {
		if (equipment is Weapon) {
			RefundPlayer(equipment);
		}
		GameLogic.Instance.ScheduleSaveGame();
	}

	public void DestroyAbility(ActiveAbility ability) {
		RefundPlayer(ability);
		GameLogic.Instance.ScheduleSaveGame();
	}

	public void RefundPlayer(Equipment equipment) {
		Dictionary<ResourceType, float> refundCost;
		if ((refundCost = equipment.GetDestroyRefunds()) != null) {
			foreach (KeyValuePair<ResourceType, float> pair in refundCost) {
				// Fractional refunds round up, so 2.1 becomes 3. Each entry goes through
				// AddResources, which also schedules a save.
				AddResources(pair.Key, Mathf.CeilToInt(pair.Value));
			}
		}
	}

	public void RefundPlayer(ActiveAbility ability) {
		Dictionary<ResourceType, float> refundCost;
		if ((refundCost = ability.GetDestroyRefunds()) != null) {
			foreach (KeyValuePair<ResourceType, float> pair in refundCost) {
				AddResources(pair.Key, Mathf.CeilToInt(pair.Value));
			}
		}
	}


	/// <summary>
	/// XP is boosted first, then split evenly among non-empty slots. For example, 100 XP with a 1.5
	/// boost gives 150, and with two heroes each gets 75 (integer division). Dead heroes count
	/// toward the split but receive nothing. Every slot's dead flag is then cleared, but only when
	/// at least one slot is filled.
	/// </summary>
	public void AddXPToParty(int XP) {
		if (XPBoostItem != null && XPBoostItem.HasExpired()) {
			XPBoostItem = null;
			XPBoost = 1f;
		}
		XP = Mathf.CeilToInt(XP * XPBoost);

		int participatingHeroes = 0;
		foreach (Hero hero in CurrentParty) {
			if (hero.GetUnlockStatus() != UnlockStatus.EMPTY) {
				participatingHeroes++;
			}
		}

		if (participatingHeroes != 0) {
			foreach (Hero hero in CurrentParty) {
				if (hero.GetUnlockStatus() != UnlockStatus.EMPTY && !hero.IsDead()) {
					hero.AddXP(XP / participatingHeroes);
				}
				hero.SetDead(false);
			}
		}

		GameLogic.Instance.ScheduleSaveGame();
	}

	public void SetXPBoost(float boost, ShopItem xpBoostItem) {
		XPBoost = boost;
		XPBoostItem = xpBoostItem;
	}

	/// <summary>
	/// Keeps each weapon on at most one hero by unequipping it, matched by ID, from whoever has it
	/// first.
	/// </summary>
	public void EquipWeapon(Hero hero, Weapon weapon) {
		foreach (Hero _hero in Heroes) {
			if (_hero.GetWeapon() != null && _hero.GetWeapon().GetID() == weapon.GetID()) {
				_hero.SetWeapon(null);
			}
		}
		hero.SetWeapon(weapon);
	}

	/// <summary>
	/// Swaps rather than duplicates. Any hero holding the ability gets what the target hero had at
	/// index, which may be null. For example, if A has X in slot 1 and B has Y in slot 0,
	/// EquipAbility(B, X, 0) leaves A with Y in slot 1 and B with X in slot 0.
	/// </summary>
	public void EquipAbility(Hero hero, ActiveAbility ability, int index) {
		ActiveAbility currentAbility = hero.GetAbility(index);
		foreach (Hero _hero in Heroes) {
			if (_hero.GetAbility(0) != null && _hero.GetAbility(0).GetID() == ability.GetID()) {
				_hero.SetAbility(currentAbility, 0);
			}
			if (_hero.GetAbility(1) != null && _hero.GetAbility(1).GetID() == ability.GetID()) {
				_hero.SetAbility(currentAbility, 1);
			}
			if (_hero.GetAbility(2) != null && _hero.GetAbility(2).GetID() == ability.GetID()) {
				_hero.SetAbility(currentAbility, 2);
			}
		}

		hero.SetAbility(ability, index);
	}

	/// <summary>
	/// Only weapons are matched; other equipment and null always give null.
	/// </summary>
	public Hero GetHeroUsingEquipment(Equipment newItem) {
		if (newItem != null && newItem is Weapon) {
			foreach (Hero _hero in Heroes) {
				if (_hero.GetWeapon() != null && _hero.GetWeapon().GetID() == newItem.GetID()) {
					return _hero;
				}
			}
		}
		return null;
	}

	public Hero GetHeroUsingAbility(ActiveAbility ability) {
		if (ability != null) {
			foreach (Hero _hero in Heroes) {
				if (_hero.GetAbility(0) != null && _hero.GetAbility(0).GetID() == ability.GetID()) {
					return _hero;
				}
				if (_hero.GetAbility(1) != null && _hero.GetAbility(1).GetID() == ability.GetID()) {
					return _hero;
				}
				if (_hero.GetAbility(2) != null && _hero.GetAbility(2).GetID() == ability.GetID()) {
					return _hero;
				}
			}
		}
		return null;
	}
	

	/// <summary>
	/// False whenever no mission is running. During a mission it matches by ID against every slot,
	/// placeholders included.
	/// </summary>
	public bool HeroIsInMission(Hero hero) {
		if (MissionManager.Instance.IsInMission()) {
			foreach (Hero currentHero in CurrentParty) {
				int HeroID = currentHero.GetID();
				if (HeroID.Equals(hero.GetID())) {
					return true;
				}
			}	
		}
	

		return false;
	}

	public List<ShopItem> GetShopItems() {
		return ShopItems;
	}

	public List<Hero> GetHeroes() {
		return Heroes;
	}

	public List<Hero> GetCurrentParty() {
		return CurrentParty;
	}

	public Dictionary<string, Weapon> GetOwnedWeapons() {
		return OwnedWeapons;
	}

	public Dictionary<int, ActiveAbility> GetOwnedAbilities() {
		return OwnedAbilities;
	}

	public int CountOwnedHeroes() {
		int count = 0;
		foreach (Hero hero in Heroes) {
			if (hero.GetUnlockStatus() == UnlockStatus.PARTY || hero.GetUnlockStatus() == UnlockStatus.OWNED) {
				count++;
			}
		}
		return count;
	}

	public int CountNewEquipment() {
		return CountNewWeapons() + CountNewAbilities();
	}

	public int CountNewWeapons() {
		int count = 0;
		foreach (KeyValuePair<string, Weapon> pair in GetOwnedWeapons()) {
			if (pair.Value.IsNew) {
				count++;
			}
		}
		return count;
	}

	public int CountNewWeaponsForHero(Hero hero) {
		int count = 0;
		foreach (KeyValuePair<string, Weapon> pair in GetOwnedWeapons()) {
			if (pair.Value.IsNew && hero.CanEquipWeaponType(pair.Value.GetWeaponType())) {
				count++;
			}
		}
		return count;
	}

	public int CountNewAbilities() {
		int count = 0;
		foreach (KeyValuePair<int, ActiveAbility> pair in GetOwnedAbilities()) {
			if (pair.Value.IsNew) {
				count++;
			}
		}
		return count;
	}

	public int CountNewAbilitiesForHero(Hero hero) {
		int count = 0;
		foreach (KeyValuePair<int, ActiveAbility> pair in GetOwnedAbilities()) {
			if (pair.Value.IsNew && pair.Value.HeroCanEquip(hero)) {
				count++;
			}
		}
		return count;
	}

	public int CountAbilitiesForHero(Hero hero) {
		int count = 0;
		foreach (KeyValuePair<int, ActiveAbility> pair in GetOwnedAbilities()) {
			if (pair.Value.HeroCanEquip(hero)) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// False for empty slots and for heroes whose three slots are all filled. Otherwise true if
	/// some owned ability the hero can equip is held by no hero.
	/// </summary>
	public bool HasUnusedAbilities(Hero hero) {
		if (hero == null || hero.GetUnlockStatus() == UnlockStatus.EMPTY) {
			return false;
		}

		if (hero.GetAbility(0) != null && hero.GetAbility(1) != null && hero.GetAbility(2) != null) {
			return false;
		}

		foreach (KeyValuePair<int, ActiveAbility> pair in GetOwnedAbilities()) {
			if (pair.Value.HeroCanEquip(hero) && GetHeroUsingAbility(pair.Value) == null) {
				return true;
			}
		}

		return false;
	}

	public bool HasUnusedHeroes() {
		foreach (Hero hero in GetHeroes()) {
			if (hero != null && hero.GetUnlockStatus() == UnlockStatus.OWNED) {
				return true;
			}
		}
		return false;
	}

	public int CountNewHeroes() {
		int count = 0;
		foreach (Hero hero in GetHeroes()) {
			if (hero != null && hero.IsNew) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns null when the save has no ability-resource section.
	/// </summary>
	public AbilityResources LoadAbilityResources(JSONClass json) {
		if (json == null) { return null; }
		return AbilityResources.FromJSON(json);
	}

	/// <summary>
	/// Computes a fresh total instead of returning the loaded field. Each non-empty party slot with
	/// a weapon adds one of that weapon's generated resource, so two weapons generating RED give
	/// RED 2.
	/// </summary>
	public AbilityResources GetAbilityResources() {
		AbilityResources resources = new AbilityResources(0,0,0,0,0,0);
		foreach (Hero hero in CurrentParty) {
			if(hero.GetUnlockStatus() != UnlockStatus.EMPTY && hero.GetWeapon() != null) {
				resources.AddResource(hero.GetWeapon().GetGeneratedResource(), 1, false);
			}
		}

		return resources;
	}

	/// <summary>
	/// Fills empty slots with the highest-level owned heroes, then gives each filled slot a weapon
	/// and free abilities. Candidate heroes are ordered by level, with ties broken by the
	/// resourceKeys order of their primary resource. Abilities are ordered by level, then by total
	/// activation cost, and are shared across slots, so earlier slots get first pick.
	/// </summary>
	public void AutoCompleteParty() {
		// Build lists for easier navigation 
		List<Hero> heroesList = Heroes;
		AbilityResource[] resourceKeys = {AbilityResource.GREEN, AbilityResource.PURPLE, AbilityResource.RED, AbilityResource.BLUE, AbilityResource.YELLOW, AbilityResource.COLOURLESS};
		// ToList makes a new list, so the RemoveAt below does not touch Heroes.
		heroesList = heroesList.Where(a => (a.GetUnlockStatus() == UnlockStatus.OWNED)).OrderByDescending(a => a.GetLevel()).ThenBy(a => Array.IndexOf(resourceKeys, a.GetPrimaryResource())).ToList();
		List<ActiveAbility> abilitiesList = OwnedAbilities.Values.ToList();
		abilitiesList = abilitiesList.OrderByDescending(a => a.GetLevel()).ThenByDescending(a => a.GetActivationCost().Total).ToList();

		// Loop through the parties and fill in empty slot
		for (int partyIndex = 0; partyIndex < CurrentParty.Count; partyIndex++)
		{
			Hero partyHero = CurrentParty[partyIndex];

			if (partyHero.GetUnlockStatus() == UnlockStatus.EMPTY && heroesList.Count > 0) {
				// grab from front of list. Shouldn't need to do checking for type, 
				// since we wouldn't have any locked heroes auto fall back into party slots
				partyHero = heroesList[0];
				partyHero.SetUnlockStatus(UnlockStatus.PARTY);
				heroesList.RemoveAt(0);
			}

			if (partyHero.GetUnlockStatus() != UnlockStatus.EMPTY) { // continue with checking if it wasn't empty or it wasn't filled in
				List<Weapon> weaponsList = OwnedWeapons.Values.ToList();
				List<Weapon> bestWeapons = null;

				// Find best weapon to fill in these slots 
				switch (partyHero.GetPrimaryResource()) {
					case AbilityResource.RED:
					case AbilityResource.PURPLE:
					case AbilityResource.COLOURLESS:
						// Weapons with a passive ability always come before those without; within
						// each group the stat order depends on the hero's primary resource.
						bestWeapons = weaponsList.Where(a => a.GetPassiveAbility() != null).OrderByDescending(a => a.GetStat(Stat.ATTACK)).ThenByDescending(a => a.GetStat(Stat.DEFENSE)).ThenByDescending(a => a.GetStat(Stat.RESISTANCE)).ThenByDescending(a => a.GetStat(Stat.HITPOINTS)).ThenByDescending(a => a.GetStat(Stat.SCIENCE)).ToList();
						bestWeapons.AddRange(weaponsList.Where(a => a.GetPassiveAbility() == null).OrderByDescending(a => a.GetStat(Stat.ATTACK)).ThenByDescending(a => a.GetStat(Stat.DEFENSE)).ThenByDescending(a => a.GetStat(Stat.RESISTANCE)).ThenByDescending(a => a.GetStat(Stat.HITPOINTS)).ThenByDescending(a => a.GetStat(Stat.SCIENCE)).ToList());
						break;
					case AbilityResource.YELLOW:
						bestWeapons = weaponsList.Where(a => a.GetPassiveAbility() != null).OrderByDescending(a => a.GetStat(Stat.DEFENSE)).ThenByDescending(a => a.GetStat(Stat.RESISTANCE)).ThenByDescending(a => a.GetStat(Stat.HITPOINTS)).ThenByDescending(a => a.GetStat(Stat.ATTACK)).ThenByDescending(a => a.GetStat(Stat.SCIENCE)).ToList();
						bestWeapons.AddRange(weaponsList.Where(a => a.GetPassiveAbility() == null).OrderByDescending(a => a.GetStat(Stat.DEFENSE)).ThenByDescending(a => a.GetStat(Stat.RESISTANCE)).ThenByDescending(a => a.GetStat(Stat.HITPOINTS)).ThenByDescending(a => a.GetStat(Stat.ATTACK)).ThenByDescending(a => a.GetStat(Stat.SCIENCE)).ToList());
						break;
					case AbilityResource.GREEN:
					case AbilityResource.BLUE:
						bestWeapons = weaponsList.Where(a => a.GetPassiveAbility() != null).OrderByDescending(a => a.GetStat(Stat.SCIENCE)).ThenByDescending(a => a.GetStat(Stat.ATTACK)).ThenByDescending(a => a.GetStat(Stat.RESISTANCE)).ThenByDescending(a => a.GetStat(Stat.DEFENSE)).ThenByDescending(a => a.GetStat(Stat.HITPOINTS)).ToList();
						bestWeapons.AddRange(weaponsList.Where(a => a.GetPassiveAbility() == null).OrderByDescending(a => a.GetStat(Stat.SCIENCE)).ThenByDescending(a => a.GetStat(Stat.ATTACK)).ThenByDescending(a => a.GetStat(Stat.RESISTANCE)).ThenByDescending(a => a.GetStat(Stat.DEFENSE)).ThenByDescending(a => a.GetStat(Stat.HITPOINTS)).ToList());
						break;
				}

				// A primary resource not covered by the switch leaves bestWeapons null, and the
				// hero keeps its current weapon.
				if (bestWeapons != null) {
					for (int weaponIndex = 0; weaponIndex < bestWeapons.Count; weaponIndex++) {
						Weapon weapon = bestWeapons[weaponIndex];
						Hero weaponUser = GetHeroUsingEquipment(weapon);
						// A weapon is taken only if the hero can use its type and it is free or
						// already on this hero, so one weapon never ends up on two heroes.
						if (partyHero.CanEquipWeaponType(weapon.GetWeaponType()) && (weaponUser == null || weaponUser == partyHero)) {
							partyHero.SetWeapon(weapon);
							break; // Best weapon is found. Continue
						}
					}
				}


				// Loop through and find three abilities
				int firstOpen = 0;
				// Abilities placed earlier in this run count as used, so no ability is given
				// twice. firstOpen only moves forward, skipping slots the hero already filled, and
				// the loop stops once all three slots are full.
				for (int index = 0; index < abilitiesList.Count; index++) {
					ActiveAbility ability = abilitiesList[index];
					if (Player.Instance.GetHeroUsingAbility(ability) == null) {
						// goto first open spot for this hero
						for(;firstOpen <= 2 && partyHero.GetAbility(firstOpen) != null; firstOpen++) {}
						if (firstOpen > 2) {
							break;
						}

						if (ability.HeroCanEquip(partyHero)) {
							partyHero.SetAbility(ability, firstOpen);
							firstOpen++;
						}
					}
				}

				CurrentParty[partyIndex] = partyHero;
			}
		}
		Analytics.Instance.GenericSendEvent("Preparation", "Auto", "Auto", 0, true);
	}

	/// <summary>
	/// Strips equipment from every owned hero, then turns every slot into an empty placeholder.
	/// </summary>
	public void RemoveAll() {
		foreach (Hero hero in Heroes) {
			if (hero.GetUnlockStatus() == UnlockStatus.OWNED || hero.GetUnlockStatus() == UnlockStatus.PARTY) {
				hero.SetWeapon(null);
				hero.SetAbility(null, 0);
				hero.SetAbility(null, 1);
				hero.SetAbility(null, 2);
			}
		}

		// Clear Party
		foreach (Hero hero in CurrentParty.ToList()) {
			RemoveHeroFromParty(hero);
		}

		Analytics.Instance.GenericSendEvent("Preparation", "RemoveAll", "RemoveAll", 0, true);
	}

	/// <summary>
	/// Reads through GetResource, so a mismatched hash shows zero for every resource.
	/// </summary>
	public void ShowUpgradeResources()
	{
		UIManager.Instance.SetCanvasText ("UpgradeResources/OrichalcumHolder/Orichalcum", GetResource (ResourceType.ORICHALCUM).ToString ());
		UIManager.Instance.SetCanvasText("UpgradeResources/RedHolder/RedCrystals", GetResource(ResourceType.RED).ToString());
		UIManager.Instance.SetCanvasText("UpgradeResources/YellowHolder/YellowCrystals", GetResource(ResourceType.YELLOW).ToString());
		UIManager.Instance.SetCanvasText("UpgradeResources/GreenHolder/GreenCrystals", GetResource(ResourceType.GREEN).ToString());
		UIManager.Instance.SetCanvasText("UpgradeResources/BlueHolder/BlueCrystals", GetResource(ResourceType.BLUE).ToString());
		UIManager.Instance.SetCanvasText("UpgradeResources/PurpleHolder/PurpleCrystals", GetResource(ResourceType.PURPLE).ToString());
	}
}
