/*
 * Represents a playable hero. It combines base stats, per-level growth and the equipped weapon
 * into current stats, tracks level and XP, and saves its state to JSON and loads it back.
 * SetWeapon, SetBaseStats, SetStatsPerLevel, StripHero and LevelUp each end by recomputing
 * CurrentStats. SetLevel, SetXP and SetAbility do not, so FromJSON recomputes after using them.
 * Loading starts from the database entry for the name key, strips it, and then puts back level,
 * XP, weapon and abilities found among the player's owned items. Gaining XP runs AddXP, then
 * CheckLevel, then LevelUp, which can unlock abilities for the player.
 */
using System;
using System.Collections.Generic;

public class Hero : IRequiresAssetBundles, ISerializable {

	/// <summary>
	/// Text key for display strings, the HeroDatabase lookup key, and the prefix for the
	/// description and unlock-description keys.
	/// </summary>
	string NameKey;
	string PrefabName;
	string IconName;
	Stats BaseStats;
	Stats StatsPerLevel;
	Stats CurrentStats;
	/// <summary>
	/// Starts at 1. The stat formulas use Level - 1, so level 1 gives base stats only.
	/// </summary>
	int Level = 1;
	/// <summary>
	/// Progress within the current level. LevelUp subtracts each passed level's requirement, and at
	/// max level XP is pinned to that level's requirement.
	/// </summary>
	int XP;
	Weapon Weapon;
	string[] InitialAbilities;
	/// <summary>
	/// Ability slots by position. A null entry is an empty slot, saved as ID 0.
	/// </summary>
	ActiveAbility[] Abilities;
	UnlockStatus UnlockStatus;
	List<ResourceCost> UnlockCosts;
	List<WeaponType> EquippableWeapons;
	int ID;
	/// <summary>
	/// Maps a level to the name of the ability the player gains on reaching it.
	/// </summary>
	Dictionary<int, string> UnlockedAbilities;
	AbilityResource PrimaryResource;
	AbilityResource SecondaryResource;
	public bool IsNew;
	bool Dead;

	public Hero(string nameKey, string iconName, string prefabName, Stats baseStats, Stats statsPerLevel, UnlockStatus unlockStatus, List<WeaponType> equippableWeapons, Dictionary<int, string> unlockedAbilities,
		AbilityResource primaryResource, AbilityResource secondaryResource, Weapon weapon, string[] abilities, int id = 0, List<ResourceCost> unlockCosts = null) {
		// ID 0 is rejected, so leaving out the default id argument always throws.
		if (id == 0) {
			throw new System.ArgumentOutOfRangeException("id", "id must not be 0");
		}
		this.NameKey = nameKey;
		this.IconName = iconName;
		this.PrefabName = prefabName;
		this.BaseStats = baseStats;
		this.StatsPerLevel = statsPerLevel;
		this.UnlockStatus = unlockStatus;
		this.Abilities = new ActiveAbility[3];
		this.ID = id;
		this.Weapon = weapon;
		this.InitialAbilities = abilities;
		this.EquippableWeapons = equippableWeapons;
		this.UnlockedAbilities = unlockedAbilities;
		this.UnlockCosts = unlockCosts;
		this.PrimaryResource = primaryResource;
		this.SecondaryResource = secondaryResource;
		// Runs last, once the base stats, growth and weapon it reads are all set.
		RecalculateCurrentStats();
	}

	/// <summary>
	/// Used by FromJSON for EMPTY heroes. It has two ability slots, empty stats and no weapon, and
	/// CurrentStats is not computed here.
	/// </summary>
	public Hero(string nameKey, UnlockStatus unlockStatus, int id = 0) {
		if (id == 0) {
			throw new System.ArgumentOutOfRangeException("id", "id must not be 0");
		}
		this.NameKey = nameKey;
		this.UnlockStatus = unlockStatus;
		this.Abilities = new ActiveAbility[2];
		this.ID = id;
		this.BaseStats = new Stats();
		this.StatsPerLevel = new Stats();
	}

	public static Hero FromJSON(SimpleJSON.JSONNode json) {
		UnlockStatus unlockStatus = (UnlockStatus)json["unlockStatus"].AsInt;
		if (unlockStatus == UnlockStatus.EMPTY) {
			return new Hero(json["nameKey"], unlockStatus, json["id"].AsInt);
		} else {
			Hero hero = HeroDatabase.Instance.Get(json["nameKey"]);

			// Clears the weapon and abilities on the database entry, so only the saved ones are
			// put back.
			hero.StripHero();

			hero.SetLevel(json["level"].AsInt);
			hero.SetXP(json["xp"].AsInt);

			if (json["weapon"] != null) {
				Weapon weapon = null;
				// The weapon is stored by name key, as ToJSON writes it. A name the player doesn't
				// own leaves the hero unarmed.
				if (GameLogic.Instance.Player.GetOwnedWeapons().TryGetValue(json["weapon"], out weapon)) {
					hero.SetWeapon(weapon);
				}
			}
			for (int i = 0; i < json["abilities"].AsArray.Count; i++) {
				// 0 marks an empty slot. An ID the player doesn't own leaves that slot null from
				// StripHero. Entries fill slots by position.
				if (json["abilities"].AsArray[i].AsInt == 0) {
					hero.SetAbility(null, i);
				} else {
					ActiveAbility ability = null;
					if (GameLogic.Instance.Player.GetOwnedAbilities().TryGetValue(json["abilities"].AsArray[i].AsInt, out ability)) {
						hero.SetAbility(ability, i);
					}
				}
			}
			if (json["isNew"] != null) {
				hero.IsNew = json["isNew"].AsBool;
			}
			hero.SetUnlockStatus(unlockStatus);
			// Needed because SetLevel and SetXP don't recompute stats.
			hero.RecalculateCurrentStats();
			return hero;
		}
	}

	public SimpleJSON.JSONNode ToJSON() {
		SimpleJSON.JSONNode json = new SimpleJSON.JSONClass();
		json["nameKey"] = NameKey;
		json["level"].AsInt = Level;
		json["xp"].AsInt = XP;
		if (Weapon != null) {
			json["weapon"] = Weapon.GetNameKey();
		}
		SimpleJSON.JSONArray abilities = new SimpleJSON.JSONArray();
		for (int i = 0; i < Abilities.Length; i++) {
			if (Abilities[i] == null) {
				// 0 stands for an empty slot, matching the check in FromJSON.
				abilities[i].AsInt = 0;
			} else {
				abilities[i].AsInt = Abilities[i].GetID();
			}
		}
		json["abilities"] = abilities;
		json["unlockStatus"].AsInt = (int)UnlockStatus;
		json["id"].AsInt = ID;
		if (IsNew) {
			json["isNew"].AsBool = true;
		}
		return json;
	}

	public void RecalculateCurrentStats() {
		CurrentStats = new Stats();
		// Only these seven stats are combined. Others, such as SPEED or HIT_CHANCE, are absent
		// from CurrentStats and read as 0 through GetStat.
		Stat[] statsToLevel = new Stat[] { Stat.HITPOINTS, Stat.ATTACK, Stat.SCIENCE, Stat.DEFENSE, Stat.RESISTANCE, Stat.EVASION, Stat.ABILITY_CHARGES_BONUS_FRACTION };
		foreach (Stat stat in statsToLevel) {
			// Example: base ATTACK 27, growth 6.38, Level 3, weapon ATTACK 10 gives 27 + 6.38*2 +
			// 10 = 49.76.
			CurrentStats.Set(stat, BaseStats.Get(stat) + StatsPerLevel.Get(stat) * (Level - 1) + GetWeaponStat(stat));
		}
	}

	public float GetStat(Stat stat) {
		return CurrentStats.Get(stat);
	}

	public bool HasStat(Stat stat) {
		// Checks base stats, so a stat given only by the weapon reports false.
		return BaseStats.Has(stat);
	}

	public Stats GetStats() {
		return CurrentStats;
	}

	public Stats GetStatsOnHeroOnly() {
		// Leaves out the weapon and sets HIT_CHANCE to 1. Set returns the same Stats object.
		return Stats.LinearExtrapolate(BaseStats, StatsPerLevel, Level).Set(Stat.HIT_CHANCE, 1f);
	}

	float GetWeaponStat(Stat stat) {
		return Weapon == null ? 0.0f : Weapon.GetStat(stat);
	}

	/// <summary>
	/// Previews the stat with item in place of the current weapon. Any non-weapon item gives 0.
	/// </summary>
	public float GetPotentialStat(Stat stat, Equipment item) {
		if (!(item is Weapon))
			return 0;

		return BaseStats.Get(stat) + StatsPerLevel.Get(stat) * (Level - 1) + item.GetStat(stat);

	}

	public void SetBaseStats(Stats stats) {
		BaseStats = stats;
		RecalculateCurrentStats();
	}

	public void SetStatsPerLevel(Stats stats) {
		StatsPerLevel = stats;
		RecalculateCurrentStats();
	}

	public bool CheckLevel() {
		if (XP >= GameLogic.Instance.GetXPNeededForLevel(Level)) {
			LevelUp();
			return true;
		}
		return false;
	}

	public void LevelUp() {
		// Example: Level 1, XP 250, requirements 100 then 200. The loop moves to Level 2 and XP
		// becomes 150, which is below 200, so it stops.
		while(XP >= GameLogic.Instance.GetXPNeededForLevel(Level) && Level != GameLogic.MAX_HERO_LEVEL) {
			Level++;
			CheckAbilityUnlock();
			if ( Level < GameLogic.MAX_HERO_LEVEL) {
				// Carries the leftover XP into the new level. This is skipped on reaching max,
				// where XP is then pinned below.
				XP -= GameLogic.Instance.GetXPNeededForLevel(Level - 1);
			}
		}
		if (Level >= GameLogic.MAX_HERO_LEVEL) {
			Level = GameLogic.MAX_HERO_LEVEL;
			XP = GameLogic.Instance.GetXPNeededForLevel(Level);
		}
		RecalculateCurrentStats();
	}

	public void CheckAbilityUnlock() {
		string abilityName;
		// The new ability goes to the player's collection, not into this hero's slots.
		if (UnlockedAbilities != null && UnlockedAbilities.TryGetValue(Level, out abilityName)) {
			ActiveAbility ability = ActiveAbility.FromTemplate(AbilityDatabase.Instance.Get(abilityName));
			GameLogic.Instance.Player.UnlockAbility(ability);
		}
	}

	public string GetName() {
		return TextManager.GetText(NameKey);
	}

	public string GetNameKey() {
		return NameKey;
	}

	public string GetDescription() {
		return TextManager.GetText(string.Format("{0}Description", NameKey));
	}

	public string GetIconName() {
		return IconName;
	}

	public string GetPrefabName() {
		return PrefabName;
	}

	public int GetLevel() {
		return Level;
	}

	public void SetLevel(int level) {
		Level = level;
	}

	public void SetXP(int xp) {
		XP = xp;
	}

	public UnlockStatus GetUnlockStatus() {
		return UnlockStatus;
	}

	public List<ResourceCost> GetUnlockCosts() {
		return UnlockCosts;
	}

	public string GetUnlockDescription() {
		if (TextManager.HasKey(NameKey + "UnlockDescription")) {
			return TextManager.GetText(NameKey + "UnlockDescription");
		}
		// Heroes with no unlock-description text get an empty string.
		return string.Empty;
	}

	public void SetUnlockStatus(UnlockStatus unlockStatus) {
		UnlockStatus = unlockStatus;
	}

	public void SetWeapon(Weapon weapon) {
		Weapon = weapon;
		RecalculateCurrentStats();
	}

	public void StripHero() {
		Weapon = null;
		for (int i = 0; i < Abilities.Length; i++) {
			Abilities[i] = null;
		}
		RecalculateCurrentStats();
	}

	public bool CanAffordPurchase() {
		List<ResourceCost> costs = GetUnlockCosts();

		// Reads costs through Player.Instance, while PurchaseHero deducts through
		// GameLogic.Instance.Player.
		return Player.Instance.HasResources(costs);
	}

	/// <summary>
	/// Deducts each cost by adding its negative amount. It does not check affordability or change
	/// the unlock status.
	/// </summary>
	public void PurchaseHero() {
		List<ResourceCost> costs = GetUnlockCosts();
		foreach (var cost in costs) {
			GameLogic.Instance.Player.AddResources(cost.GetResourceType(), -cost.GetAmount());
		}
	}

	public void SetAbility(ActiveAbility ability, int index) {
		// Does not recompute stats, since abilities don't enter RecalculateCurrentStats.
		Abilities[index] = ability;
	}

	public Weapon GetWeapon() {
		return Weapon;
	}

	public ActiveAbility GetAbility(int index) {
		return Abilities[index];
	}

	public string GetInitialAbility(int index) {
		// An out-of-range index gives null instead of throwing.
		return (index >= 0 && index < InitialAbilities.Length) ? InitialAbilities[index] : null;
	}

	public AbilityResource GetPrimaryResource() {
		return PrimaryResource;
	}

	public AbilityResource GetSecondaryResource() {
		return SecondaryResource;
	}

	public int GetID() {
		return ID;
	}

	public bool AddXP(int xp) {
		// At max level the XP is dropped and false is returned. Otherwise it returns true only if
		// at least one level was gained.
		if (Level == GameLogic.MAX_HERO_LEVEL) {
			return false;
		}
		XP += xp;
		return CheckLevel();
	}

	public int GetXP() {
		return XP;
	}

	public bool IsDead() {
		return Dead;
	}

	public void SetDead(bool dead) {
		Dead = dead;
	}

	public List<WeaponType> GetEquippableWeapons() {
		return EquippableWeapons;
	}

	public bool CanEquipWeaponType(WeaponType weaponType) {
		// A hero with no list can equip no weapon type.
		if (EquippableWeapons == null) {
			return false;
		}
		return EquippableWeapons.Contains(weaponType);
	}

	public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles) {
		requiredAssetBundles.AddAsset(GetIconName());
		requiredAssetBundles.AddAsset(GetPrefabName());
		// Every slot is passed in, empty ones included, followed by the weapon, which may be null.
		for (int i = 0; i < Abilities.Length; i++) {
			requiredAssetBundles.AddRequiredAssetBundles(Abilities[i]);
		}
		requiredAssetBundles.AddRequiredAssetBundles(GetWeapon());
	}
}
