/*
 * Builds a fixed table of worlds in code and looks them up by name key. Instance creates the
 * single shared object on first access, and the private constructor fills the table, so all
 * callers share one table.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldDatabase
{
    private static WorldDatabase _Instance;
    private Dictionary<string, World> Worlds = new Dictionary<string, World>();

    private WorldDatabase()
    {
        LoadFromCode();
    }

    public static WorldDatabase Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new WorldDatabase();
            }
            return _Instance;
        }
    }

    private void Add(World world)
    {
        // Dictionary.Add throws ArgumentException on a repeated name key, so each world in
        // LoadFromCode needs a distinct key.
        Worlds.Add(world.GetNameKey(), world);
    }

    public World Get(string nameKey)
    {
        World w;
        if (Worlds.TryGetValue(nameKey, out w))
        {
            return w;
        }
        // Unknown keys are logged and return null instead of throwing, so callers must handle
        // null.
        GameLogic.DebugLogError(string.Format("Could not find world with namekey {0}!", nameKey));
        return null;
    }

    public List<World> GetWorlds()
    {
        // Returns a copy, so changing the list does not change the table. The order follows
        // Dictionary enumeration, which is not guaranteed to match insertion order.
        return new List<World>(Worlds.Values);
    }

    void LoadFromCode()
    {
        // Builds nine worlds: the main world with Zone0 to Zone5, the arena world whose only zone
        // is ArenaZone, and seven event worlds, DailyEvent0 to DailyEvent6, each with one zone
        // named after it. Each zone key here has a matching entry in ZoneDatabase.
        Add(new World("World",
            new List<string> {"Zone0", "Zone1", "Zone2", "Zone3", "Zone4", "Zone5"},
            "Textures/Worldmap", "worldmap_0", null, "Textures/UI/WorldMap/battle_icon"));
        Add(new World("ArenaWorld",
            new List<string>() {"ArenaZone"},
            "Textures/Worldmap", "worldmap_0", null, "Textures/UI/WorldMap/battle_icon"));

        Add(new EventWorld("DailyEvent0",
            new List<string> {"DailyEvent0Zone1"},
            "Textures/Worldmap", "worldmap_0", null, "Textures/UI/WorldMap/battle_icon"));
        Add(new EventWorld("DailyEvent1",
            new List<string> {"DailyEvent1Zone1"},
            "Textures/Worldmap", "worldmap_0", null, "Textures/UI/WorldMap/battle_icon"));
        Add(new EventWorld("DailyEvent2",
            new List<string> {"DailyEvent2Zone1"},
            "Textures/Worldmap", "worldmap_0", null, "Textures/UI/WorldMap/battle_icon"));
        Add(new EventWorld("DailyEvent3",
            new List<string> {"DailyEvent3Zone1"},
            "Textures/Worldmap", "worldmap_0", null, "Textures/UI/WorldMap/battle_icon"));
        Add(new EventWorld("DailyEvent4",
            new List<string> {"DailyEvent4Zone1"},
            "Textures/Worldmap", "worldmap_0", null, "Textures/UI/WorldMap/battle_icon"));
        Add(new EventWorld("DailyEvent5",
            new List<string> {"DailyEvent5Zone1"},
            "Textures/Worldmap", "worldmap_0", null, "Textures/UI/WorldMap/battle_icon"));
        Add(new EventWorld("DailyEvent6",
            new List<string> {"DailyEvent6Zone1"},
            "Textures/Worldmap", "worldmap_0", null, "Textures/UI/WorldMap/battle_icon"));
    }
}
