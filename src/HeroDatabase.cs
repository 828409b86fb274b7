/*
 * Keeps a lazily created registry of heroes keyed by name key, filled by the constructor with four
 * hard-coded heroes; Reset drops the cached instance so the next access rebuilds it. Get returns a
 * hero, or logs an error and returns null, and GetTeasedHeroes filters by unlock status. Building
 * the heroes reads WeaponDatabase.Instance, so creating this registry also creates that one if it
 * does not exist yet.
 */
using System.Collections.Generic;

public class HeroDatabase
{
    private static HeroDatabase _Instance;
    private Dictionary<string, Hero> Heroes = new Dictionary<string, Hero>();

    public HeroDatabase()
    {
        LoadFromCode();
    }

    public static HeroDatabase Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new HeroDatabase();
            return _Instance;
        }
    }

    public static void Reset()
    {
        // Only the static reference is cleared: code still holding the old instance keeps its old
        // dictionary, and the next Instance call reruns LoadFromCode.
        _Instance = null;
    }

    private void Add(Hero hero)
    {
        Heroes[hero.GetNameKey()] = hero;
    }

    public Hero Get(string nameKey)
    {
        Hero hero;
        if (Heroes.TryGetValue(nameKey, out hero))
            return hero;
        GameLogic.DebugLogError("Could not find hero with nameKey (" + nameKey + ")");
        return null;
    }

    public List<Hero> GetTeasedHeroes()
    {
        List<Hero> heroes = new List<Hero>();
        foreach (Hero hero in Heroes.Values)
        {
            // Keeps heroes whose current status is BUYABLE or LOCKED, in dictionary enumeration
            // order; GetUnlockStatus is called once for each comparison.
            if (hero.GetUnlockStatus() == UnlockStatus.BUYABLE || hero.GetUnlockStatus() == UnlockStatus.LOCKED)
                heroes.Add(hero);
        }
        return heroes;
    }

    private void LoadFromCode()
    {
        // Each hero derives its initial and per-level stats from the same six values through two
        // GameLogic helpers, then sets EVASION to 0 on both results.
        Add(new Hero("Engineer", "assets://heroes-icons/bolt_icon", "assets://hero/engineer",
            GameLogic.CalculateInitialStatsFromLevel25Stats(1650, 153, 146, 187, 135, 0.1538125f).Set(Stat.EVASION, 0), GameLogic.CalculateStatsPerLevel(1650, 153, 146, 187, 135, 0.1538125f).Set(Stat.EVASION, 0), UnlockStatus.LOCKED,
            new List<WeaponType>() { WeaponType.SHOTGUN, WeaponType.BOMB }, new Dictionary<int, string>(),
            AbilityResource.YELLOW, AbilityResource.RED, WeaponDatabase.Instance.Get("CommonShotgun1"),
            new string[] { "Sentry", null, null }, 5));

        // Doctor is the only entry here that passes a trailing ResourceCost list (1000 GOLD), and
        // the only one created with BUYABLE status.
        Add(new Hero("Doctor", "assets://heroes-icons/Meadow_icon", "assets://hero/Hippie",
            GameLogic.CalculateInitialStatsFromLevel25Stats(1260,105,130,190,180, 0.1728f).Set(Stat.EVASION, 0), GameLogic.CalculateStatsPerLevel(1260, 105, 130, 190, 180, 0.1728f).Set(Stat.EVASION, 0), UnlockStatus.BUYABLE,
            new List<WeaponType>() { WeaponType.HANDGUN, WeaponType.MEDICAL }, new Dictionary<int, string> (), AbilityResource.GREEN, AbilityResource.YELLOW, 
            WeaponDatabase.Instance.Get("CommonHandgun1"), new string[]{ "MedicinalHerbs", null, null}, 2, new List<ResourceCost>() { new ResourceCost(ResourceType.GOLD, 1000) }));

        Add(new Hero("Agent","assets://heroes-icons/hunter_icon", "assets://hero/hunter",
            GameLogic.CalculateInitialStatsFromLevel25Stats(1900, 150, 150, 150, 150, .1788f).Set(Stat.EVASION, 0), GameLogic.CalculateStatsPerLevel(1900, 150, 150, 150, 150, 0.1788f).Set(Stat.EVASION, 0), UnlockStatus.LOCKED,
            new List<WeaponType>() { WeaponType.HUNTING_RIFLE, WeaponType.SNIPER }, new Dictionary<int, string>(),
            AbilityResource.RED, AbilityResource.BLUE, WeaponDatabase.Instance.Get("CommonHuntingRifle1"), new string[] { "ChargedShot", null, null }, 11));

        Add(new Hero("Miner", "assets://heroes-icons/Lenny_icon", "assets://hero/Miner", GameLogic.CalculateInitialStatsFromLevel25Stats(1700, 130, 170, 150, 170, 0.1788f).Set(Stat.EVASION, 0),
            GameLogic.CalculateStatsPerLevel(1700, 130, 170, 150, 170, 0.1788f).Set(Stat.EVASION, 0), UnlockStatus.LOCKED,
            new List<WeaponType>() { WeaponType.HUNTING_RIFLE, WeaponType.SNIPER }, new Dictionary<int,string>(), AbilityResource.RED, AbilityResource.BLUE,
            WeaponDatabase.Instance.Get("CommonBlueRifle1"), new string[]{"SmallDynamiteStick", null, null}, 14));
    }
}
