using System.Collections.Generic;

public class MissionDatabase
{
    private static MissionDatabase _Instance;
    private Dictionary<string, Mission> Missions = new Dictionary<string, Mission>();

    // Every weapon of WeaponDatabase of the rarity: the gold lottery of ShopDatabase and the mission drops draw from these.
    public static LootTable CommonWeapons = WeaponTable("Common", "Handgun", "Rifle", "HuntingRifle", "Medical", "Blowdart", "Gadget", "Sniper", "Laser", "Shotgun", "Bomb", "Chemical", "Thrown")
        .Add(new WeaponLootItem("CommonBlueRifle1", 0f, 1f), 1f);
    public static LootTable UncommonWeapons = WeaponTable("Uncommon", "Handgun", "Rifle", "Medical", "Gadget", "Sniper", "Laser", "Shotgun", "Bomb", "Chemical", "Thrown");

    // WaveDatabase ids of Zone1Mission1..32. Missions 1..20 take the wave of their number, so the boss waves 3, 7, 12, 15
    // and 18 close Zone1..Zone5 of ZoneDatabase; 21..32 (Zone6..Zone8) take the waves left (201, the standard waves -1..-7)
    // and end on bosses again.
    private static readonly int[] ZoneMissionWaves = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 201, -1, -2, -3, -4, -5, -6, -7, 13, 14, 17, 18 };
    // Number of missions of ZoneDatabase's Zone1..Zone8.
    private static readonly int[] ZoneSizes = { 3, 4, 5, 3, 3, 5, 4, 5 };
    // Daily event N's focus resource (events rotate through the resource types).
    private static readonly ResourceType[] EventResources = { ResourceType.GOLD, ResourceType.RED, ResourceType.YELLOW, ResourceType.GREEN, ResourceType.BLUE, ResourceType.PURPLE, ResourceType.ORICHALCUM };
    private static readonly ResourceType[] Materials = { ResourceType.RED, ResourceType.YELLOW, ResourceType.GREEN };

    private MissionDatabase()
    {
        LoadFromCode();
    }

    public static MissionDatabase Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new MissionDatabase();
            }
            return _Instance;
        }
    }

    public static void Reset()
    {
        _Instance = null;
    }

    private void Add(Mission mission)
    {
        Missions[mission.GetNameKey()] = mission;
    }

    public Mission Get(string nameKey)
    {
        Mission mission;
        if (Missions.TryGetValue(nameKey, out mission))
        {
            return mission;
        }

        GameLogic.DebugLogError("Could not find mission with nameKey (" + nameKey + ")");
        return null;
    }

    // ArenaGameState builds the arena's mission from the arena's robots; Get("ArenaMission") gives it from then on.
    public void SetArenaMission(Mission mission)
    {
        Missions["ArenaMission"] = mission;
    }

    private static WeightedLootTable WeaponTable(string rarity, params string[] types)
    {
        WeightedLootTable table = new WeightedLootTable();
        foreach (string type in types)
        {
            for (int i = 1; i <= 4; i++)
            {
                table.Add(new WeaponLootItem(rarity + type + i, 0f, 1f), 1f);
            }
        }
        return table;
    }

    void LoadFromCode()
    {
        // Tutorial: wave 0 (the tutorial's five captors, two levels down: one level-1 hero beats them); no energy on normal, since it starts before the energy query returns.
        // Its 1000 XP is one hero level (GameLogic's first XpNeededPerLevel).
        Add(NewMission("Tutorial", "Zone0", new[] { 0, 0, 0 }, -2, 0, 1000, 100, ResourceType.RED));

        // Energy 5 per normal mission, one more per tier; the enemies gain a level every 4 missions and 3 per tier.
        // XP and gold grow per mission (the arena gives 1000 + 50 per level of XP, ArenaGameState).
        int n = 0;
        for (int z = 0; z < ZoneSizes.Length; z++)
        {
            for (int m = 0; m < ZoneSizes[z]; m++, n++)
            {
                int wave = ZoneMissionWaves[n];
                // Tier variants WaveDatabase holds: 3000001/3000002 (boss1 hard/formidable), 20001 (a harder wave 2).
                int[] waves = wave == 3 ? new[] { 3, 3000001, 3000002 } : wave == 2 ? new[] { 2, 20001, 20001 } : new[] { wave, wave, wave };
                Add(NewMission("Zone1Mission" + (n + 1), "Zone" + (z + 1), waves, n / 4, 5, 300 + 100 * n, 100 + 25 * n, Materials[n % 3]));
            }
        }

        // Daily event N fights the standard wave -(N+1) of WaveDatabase (level 1 enemies, raised by 4) for its resource.
        for (int e = 0; e < EventResources.Length; e++)
        {
            Add(NewMission("DailyEvent" + e + "Zone1Mission1", "DailyEvent" + e + "Zone1", new[] { -e - 1, -e - 1, -e - 1 }, 4, 6, 800, 300, EventResources[e]));
        }

        // Stands in until ArenaGameState sets the arena's own: the arena wave for one token, as ArenaGameState builds it.
        Dictionary<DifficultyTier, MissionDifficulty> arena = new Dictionary<DifficultyTier, MissionDifficulty>();
        arena.Add(DifficultyTier.NORMAL, new MissionDifficulty(1, 0, new WaveDifficulty(WaveDatabase.ARENA_WAVE, 1, new IndependentLootTable(), null),
            new IndependentLootTable(), new IndependentLootTable().Add(new PartyXPLootItem(1000, 1, 1f), 1f), null, null, null, 0));
        Add(new Mission("ArenaMission", ZoneDatabase.Instance.Get("ArenaZone"), arena, "Bridge", null));
    }

    // One MissionDifficulty per tier: the wave drops the mission's material, some orichalcum and now and then a weapon (drops
    // need a prefab, so XP is no drop); each win pays XP and gold (as the arena's does), the first win of a tier a weapon and more gold. The scenery scene is named after the zone's
    // icon (Bridge, Campsite, Mine; Zone0 has none and takes Zone1's).
    private Mission NewMission(string name, string zoneName, int[] waves, int level, int energy, int xp, int gold, ResourceType material)
    {
        Zone zone = ZoneDatabase.Instance.Get(zoneName);
        Dictionary<DifficultyTier, MissionDifficulty> tiers = new Dictionary<DifficultyTier, MissionDifficulty>();
        for (int t = 0; t < 3; t++)
        {
            int scale = 2 + t; // rewards x1, x1.5, x2
            LootTable weapons = t == 0 ? CommonWeapons : UncommonWeapons;
            LootTable loot = new IndependentLootTable()
                .Add(new ResourcesLootItem(material, (5 + level) * scale / 2), 0.6f)
                .Add(new ResourcesLootItem(ResourceType.ORICHALCUM, 5 + level), 0.5f)
                .Add(weapons, 0.1f);
            LootTable rewards = new IndependentLootTable().Add(new ResourcesLootItem(ResourceType.GOLD, 4 * gold * scale / 2), 1f).Add(weapons, 1f);
            LootTable repeatable = new IndependentLootTable().Add(new PartyXPLootItem(xp * scale / 2), 1f).Add(new ResourcesLootItem(ResourceType.GOLD, gold * scale / 2), 1f);
            int offset = level + 3 * t;
            tiers.Add((DifficultyTier)t, new MissionDifficulty(offset < 0 ? 1 : offset + 1, offset, new WaveDifficulty(waves[t], energy + t, loot), rewards, repeatable));
        }
        return new Mission(name, zone, tiers, (zone != null ? zone.GetIconName() : null) ?? "Bridge");
    }
}
