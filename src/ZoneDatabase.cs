/*
 * Builds the zones in code on first access and looks them up by name key. Each zone gets a list of
 * mission keys, a Vector3 and a string that is "Bridge", "Campsite", "Mine" or null. The shared
 * object comes from the lazily created Instance. Because the constructor is public, any other new
 * ZoneDatabase builds its own separate table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ZoneDatabase
{
    private static ZoneDatabase _Instance;
    private Dictionary<string, Zone> Zones = new Dictionary<string, Zone>();

    public ZoneDatabase()
    {
        LoadFromCode();
    }

    public static ZoneDatabase Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ZoneDatabase();
            }
            return _Instance;
        }
    }

    void Add(Zone zone)
    {
        // The indexer overwrites on a repeated key, so a later zone with the same name replaces
        // the earlier one instead of throwing as WorldDatabase's Add does.
        Zones[zone.GetNameKey()] = zone;
    }

    public Zone Get(string nameKey)
    {
        Zone zone;
        if (Zones.TryGetValue(nameKey, out zone))
        {
            return zone;
        }

        // Unknown keys are logged and return null, so callers such as the arena battle setup
        // receive null for a missing name.
        GameLogic.DebugLogError("Could not find zone with nameKey (" + nameKey + ")");
        return null;
    }

    void LoadFromCode()
    {
        // Campaign missions run from Zone1Mission1 to Zone1Mission32 without gaps across Zone1 to
        // Zone8 (3, 4, 5, 3, 3, 5, 4 and 5 missions). The Vector3 literals give only x and y, so z
        // is 0.
        Add(new Zone("Zone0",
            new List<string> {"Tutorial"},
            new Vector3(-10.0f, 0.5f), null));

        Add(new Zone("Zone1",
            new List<string> {"Zone1Mission1", "Zone1Mission2", "Zone1Mission3"},
            new Vector3(1.0f, 0.62f), "Bridge"));

        Add(new Zone("Zone2",
            new List<string> {"Zone1Mission4", "Zone1Mission5", "Zone1Mission6", "Zone1Mission7"},
            new Vector3(0.72f, 0.7f), "Bridge"));

        Add(new Zone("Zone3",
            new List<string>
                {"Zone1Mission8", "Zone1Mission9", "Zone1Mission10", "Zone1Mission11", "Zone1Mission12"},
            new Vector3(0.50f, 0.83f), "Campsite"));

        Add(new Zone("Zone4",
            new List<string> {"Zone1Mission13", "Zone1Mission14", "Zone1Mission15"},
            new Vector3(0.30f, 0.7f), "Mine"));

        Add(new Zone("Zone5",
            new List<string> {"Zone1Mission16", "Zone1Mission17", "Zone1Mission18"},
            new Vector3(0.35f, 0.55f), "Mine"));

        Add(new Zone("Zone6",
            new List<string>
                {"Zone1Mission19", "Zone1Mission20", "Zone1Mission21", "Zone1Mission22", "Zone1Mission23"},
            new Vector3(0.40f, 0.40f), "Mine"));

        Add(new Zone("Zone7",
            new List<string> {"Zone1Mission24", "Zone1Mission25", "Zone1Mission26", "Zone1Mission27"},
            new Vector3(0.37f, 0.25f), "Mine"));

        Add(new Zone("Zone8",
            new List<string>
                {"Zone1Mission28", "Zone1Mission29", "Zone1Mission30", "Zone1Mission31", "Zone1Mission32"},
            new Vector3(0.15f, 0.15f), "Bridge"));

        // ArenaZone's single mission key equals the name ArenaGameState gives the mission it
        // builds.
        Add(new Zone("ArenaZone",
            new List<string>
                {"ArenaMission"},
            new Vector3(1.0f, 0.62f), "Bridge"));

        // Each of the seven daily event zones holds exactly one mission, named after the zone with
        // the suffix Mission1.
        Add(new Zone("DailyEvent0Zone1",
            new List<string> {"DailyEvent0Zone1Mission1"},
            new Vector3(0.4f, 0.4f), "Mine"));

        Add(new Zone("DailyEvent1Zone1",
            new List<string> {"DailyEvent1Zone1Mission1"},
            new Vector3(0.6f, 0.6f), "Bridge"));

        Add(new Zone("DailyEvent2Zone1",
            new List<string> {"DailyEvent2Zone1Mission1"},
            new Vector3(0.5f, 0.81f), "Campsite"));

        Add(new Zone("DailyEvent3Zone1",
            new List<string> {"DailyEvent3Zone1Mission1"},
            new Vector3(0.4f, 0.4f), "Mine"));

        Add(new Zone("DailyEvent4Zone1",
            new List<string> {"DailyEvent4Zone1Mission1"},
            new Vector3(0.4f, 0.4f), "Mine"));

        Add(new Zone("DailyEvent5Zone1",
            new List<string> {"DailyEvent5Zone1Mission1"},
            new Vector3(0.95f, 0.55f), "Bridge"));

        Add(new Zone("DailyEvent6Zone1",
            new List<string> {"DailyEvent6Zone1Mission1"},
            new Vector3(0.4f, 0.4f), "Mine"));
    }

    public List<Zone> GetZones()
    {
        // Returns a new list on each call. The order follows Dictionary enumeration.
        return Zones.Values.ToList();
    }
}
