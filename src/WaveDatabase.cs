/*
 * Maps an integer wave index to a wave of enemy entries, each giving an enemy template name, a
 * level and a fixed position. Most indices build a hand-placed SingleWave, while several call
 * GetStandardWave, which assembles three groups whose enemy types are drawn at random on each
 * call. One reserved index returns an arena wave stored from outside through SetArenaWave, and
 * unknown indices return an empty SingleWave rather than null. Location converts each two-value
 * layout position into a FixedLocation.
 */
using System;

public class WaveDatabase
{
    /// <summary>
    /// This is the default x for Location when only one value is given.
    /// </summary>
    private const int BACKROW = -15;
    /// <summary>
    /// This index is reserved for the arena; GetWave returns ArenaWave for it instead of building a
    /// wave.
    /// </summary>
    public const int ARENA_WAVE = -999;

    /// <summary>
    /// It is null until SetArenaWave is called, so GetWave(ARENA_WAVE) can return null.
    /// </summary>
    public static Wave ArenaWave
    {
        get; private set;
    }

    /// <summary>
    /// Replaces the wave returned for ARENA_WAVE, and GetWave then returns this same instance on
    /// every call.
    /// </summary>
    public static void SetArenaWave(Wave arenaWave)
    {
        ArenaWave = arenaWave;
    }

    public static Wave GetWave(int index)
    {
        // Every other case builds new wave objects on each call, so changing a returned wave does
        // not affect later calls.
        switch (index)
        {
            case ARENA_WAVE:    return ArenaWave;
            
            // Negative indices -1 to -7 each give a randomized standard wave at level 1 drawn from
            // three enemy types.
            case -7: return GetStandardWave(new string[] { "captor", "melee", "swarm" }, 1);
            case -6: return GetStandardWave(new string[] { "sturdy", "haster", "enrager" }, 1);
            case -5: return GetStandardWave(new string[] { "bulkyB", "enrager", "sniper" }, 1);
            case -4: return GetStandardWave(new string[] { "suicider", "melee", "sniper" }, 1);
            case -3: return GetStandardWave(new string[] { "captor", "suicider", "bulkyB" }, 1);
            case -2: return GetStandardWave(new string[] { "captor", "swarm", "enrager" }, 1);
            case -1: return GetStandardWave(new string[] { "haster", "melee", "sniper" }, 1);
                
            // Rows in these layouts sit at x = -1.6, -4.8, -8, -11.2 and -14.4, a step of 3.2, and
            // most z values are multiples of 1.8. Here the first WaveElement argument rises per
            // entry: 0, 2400, 3600, 5200 and 7000.
            case 0: return new SingleWave()
                   .Add(new WaveElement(0,                   "captor", 1, Location(   0f,  -8f)))
                   .Add(new WaveElement(2000 +  400,   "captor", 1, Location(-4f, -14.4f)))
                   .Add(new WaveElement(3000 +  600,   "captor", 1, Location( 4f, -14.4f)))
                   .Add(new WaveElement(5000 +  200,   "captor", 1, Location( 3f,  -8f)))
                   .Add(new WaveElement(6000 + 1000,   "captor", 1, Location(-3f,  -8f)));

            // All three entries use level 0, lower than any other layout in this switch.
            case 1: return new SingleWave()
                   .Add(new WaveElement(0, "sturdy",  0, Location(   0f,  -4.8f)))
                   .Add(new WaveElement(0, "enrager", 0, Location( 3.6f, -14.4f)))
                   .Add(new WaveElement(0, "enrager", 0, Location(-1.8f, -14.4f)));

            // After the sturdy entry at 0, the first argument rises by 800 for each of the six
            // swarm entries, from 800 to 4800.
            case 2: return new SingleWave()
                   .Add(new WaveElement(         0, "sturdy", 1, Location(   0f,   -4.8f)))
                   .Add(new WaveElement(  800, "swarmMission1",  1, Location(-1.8f, -1.6f)))
                   .Add(new WaveElement( 1600, "swarmMission1",  1, Location(-3.6f, -4.8f)))
                   .Add(new WaveElement( 2400, "swarmMission1",  1, Location(-1.8f,   -8f)))
                   .Add(new WaveElement( 3200, "swarmMission1",  1, Location( 1.8f,   -8f)))
                   .Add(new WaveElement( 4000, "swarmMission1",  1, Location( 3.6f, -4.8f)))
                   .Add(new WaveElement( 4800, "swarmMission1",  1, Location( 1.8f, -1.6f)));

            // Index 20001 has the highest levels here: one level 5 captor and six level 8 swarm
            // entries.
            case 20001: return new SingleWave()
                   .Add(new WaveElement(    0, "captor", 5, Location(   0f,   -8f)))
                   .Add(new WaveElement(    0, "swarm",  8, Location( 1.8f, -1.6f)))
                   .Add(new WaveElement(  750, "swarm",  8, Location(-3.6f, -4.8f)))
                   .Add(new WaveElement( 1500, "swarm",  8, Location( 1.8f,   -8f)))
                   .Add(new WaveElement( 2200, "swarm",  8, Location(-1.8f,   -8f)))
                   .Add(new WaveElement( 2700, "swarm",  8, Location( 3.6f, -4.8f)))
                   .Add(new WaveElement( 3300, "swarm",  8, Location(-1.8f, -1.6f)));

            case 3: return new SingleWave()
                   .Add(new WaveElement(0, "boss1",  1, Location(3.6f, -8f)));
            // Indices 3000001 and 3000002 repeat wave 3's single position with other boss
            // templates.
            case 3000001: return new SingleWave()
                   .Add(new WaveElement(0, "boss1hard",  1, Location(3.6f, -8f)));
            case 3000002: return new SingleWave()
                   .Add(new WaveElement(0, "boss1formidable",  1, Location(3.6f, -8f)));
            
            // Lists of two or three names both work, because GetStandardWave picks from whatever
            // length it receives.
            case 4: return GetStandardWave(new string[] { "captor", "melee", "sniper"    }, 2);

            case 5: return new SingleWave()
                   .Add(new WaveElement(0, "sniper", 1, Location( 1.8f, -14.4f)))
                   .Add(new WaveElement(0, "sniper", 1, Location(-1.8f, -14.4f)))
                   .Add(new WaveElement(0, "melee",  1, Location(   0f,   -8f)));
            
            case 6: return GetStandardWave(new string[] { "enrager", "sniper" }, 2);

            case 7: return new SingleWave()
                   .Add(new WaveElement(0, "captor", 1, Location( 5.4f, -14.4f)))
                   .Add(new WaveElement(0, "captor", 1, Location(-3.6f, -14.4f)))
                   .Add(new WaveElement(0, "boss2",  1, Location( 1.8f,   -8f)));

            case 8: return new SingleWave()
                   .Add(new WaveElement(0, "sniper", 1, Location( 1.8f, -14.4f)))
                   .Add(new WaveElement(0, "sniper", 1, Location(-1.8f, -14.4f)))
                   .Add(new WaveElement(0, "suicider", 1, Location(   0f,   -8f)))
                   .Add(new WaveElement(0, "enrager", 1, Location(-1.8f, -1.6f)))
                   .Add(new WaveElement(0, "enrager", 1, Location( 1.8f, -1.6f)));
            
            case 9: return GetStandardWave(new string[] { "sniper", "suicider"}, 1);

            case 10: return new SingleWave()
                    .Add(new WaveElement(0, "suicider", 1, Location( 1.8f, -14.4f)))
                    .Add(new WaveElement(0, "suicider", 1, Location(-1.8f, -14.4f)))
                    .Add(new WaveElement(0, "suicider", 1, Location(   0f,   -8f)));


            case 11: return new SingleWave()
                    .Add(new WaveElement(0, "sturdy", 1, Location(-3.6f, -4.8f)))
                    .Add(new WaveElement(0, "haster",  1, Location( 3.6f, -4.8f)))
                    .Add(new WaveElement(0, "enrager",  1, Location(1.8f, -14.4f)))
                    .Add(new WaveElement(0, "enrager",  1, Location(-1.8f, -14.4f)));
            
            case 12: return new SingleWave()
                    .Add(new WaveElement(0, "boss3", 1, Location(0f, -11.2f)))
                    .Add(new WaveElement(0, "boss3Minion", 1, Location(-1.8f, -4.8f)))
                    .Add(new WaveElement(0, "boss3Minion", 1, Location(1.8f, -4.8f)));
       
            // Eight tinySwarm entries form a four-by-two grid at z = ±1.8 and ±3.6, on rows x =
            // -1.6 and -8.
            case 13: return new SingleWave()
                   .Add(new WaveElement(0, "tinySwarm", 1, Location(1.8f, -1.6f)))
                   .Add(new WaveElement(0, "tinySwarm", 1, Location(3.6f, -1.6f)))
                   .Add(new WaveElement(0, "tinySwarm", 1, Location(-1.8f, -1.6f)))
                   .Add(new WaveElement(0, "tinySwarm", 1, Location(-3.6f, -1.6f)))
                   .Add(new WaveElement(0, "tinySwarm", 1, Location(1.8f, -8f)))
                   .Add(new WaveElement(0, "tinySwarm", 1, Location(3.6f, -8f)))
                   .Add(new WaveElement(0, "tinySwarm", 1, Location(-1.8f, -8f)))
                   .Add(new WaveElement(0, "tinySwarm", 1, Location(-3.6f, -8f)));

            case 14: return GetStandardWave(new string[] { "sniper", "tinySwarm" }, 2);
            
            case 15: return new SingleWave()
                     .Add(new WaveElement(0, "boss4", 1, Location(0f, -14.4f)));
            
            
            case 16: return new SingleWave()
                   .Add(new WaveElement(0, "bulkyB",  1, Location(-3.6f, -11.2f)))
                   .Add(new WaveElement(0, "bulkyB",  1, Location( 3.6f, -11.2f)))
                   .Add(new WaveElement(0, "sniper",  1, Location(  0f,  -1.6f)));
            

            case 17: return GetStandardWave(new string[] { "bulkyB", "tinySwarm" }, 2);
            
            case 18: return new SingleWave()
                    .Add(new WaveElement(0, "boss5", 1, Location(0f, -8f)))
                    .Add(new WaveElement(0, "boss5Haster", 1, Location(-3.6f, -4.8f)))
                    .Add(new WaveElement(0, "boss5Charger", 1, Location(3.6f, -4.8f)));
            
            
            case 19: return new SingleWave()
                    .Add(new WaveElement(0, "systemOverclocker", 1, Location(0f, -8f)))
                    .Add(new WaveElement(0, "systemOverclocker", 1, Location(-3.6f, -4.8f)))
                    .Add(new WaveElement(0, "systemOverclocker", 1, Location(3.6f, -4.8f)));

            
            case 20: return new SingleWave()
                 .Add(new WaveElement(0, "yellowDepletor", 1, Location(0f, -8f)))
                 .Add(new WaveElement(0, "yellowDepletor", 1, Location(-3.6f, -4.8f)))
                 .Add(new WaveElement(0, "yellowDepletor", 1, Location(3.6f, -4.8f)));

            // Four cutters take the outer spots: z = ±3.6 on the near row x = -1.6 and z = ±1.8 on
            // the far row x = -14.4.
            case 201: return new SingleWave()
                .Add(new WaveElement(0, "cutter", 1, Location(-3.6f, -1.6f)))
                .Add(new WaveElement(0, "cutter", 1, Location(3.6f, -1.6f)))
                .Add(new WaveElement(0, "cutter", 1, Location(-1.8f, -14.4f)))
                .Add(new WaveElement(0, "cutter", 1, Location(1.8f, -14.4f)));



            // Unknown indices give an empty SingleWave, so only ARENA_WAVE can yield null.
            default: return new SingleWave();
        }
    }

    /// <summary>
    /// Builds seven entries in three groups of 2, 2 and 3, with first argument 0 in the first group
    /// and 2000 in the others. Each entry draws its template on its own with Random.Range(0,
    /// Length), which excludes Length, so names can repeat. The array must hold at least one name,
    /// or the index throws.
    /// </summary>
    public static Wave GetStandardWave(string[] enemyTemplateNames, int level)
    {
        return new MultiWave()
               .AddWaves(new Wave[]
               {
                   new SingleWave()
                   .Add(new WaveElement(0, enemyTemplateNames[UnityEngine.Random.Range(0, enemyTemplateNames.Length)], level, Location(-3.6f,  -8f)))
                   .Add(new WaveElement(0, enemyTemplateNames[UnityEngine.Random.Range(0, enemyTemplateNames.Length)], level, Location( 3.6f,  -8f))),
                   new SingleWave()
                   .Add(new WaveElement(2000, enemyTemplateNames[UnityEngine.Random.Range(0, enemyTemplateNames.Length)], level, Location(-3.6f, -14.4f)))
                   .Add(new WaveElement(2000, enemyTemplateNames[UnityEngine.Random.Range(0, enemyTemplateNames.Length)], level, Location( 3.6f, -14.4f))),
                   new SingleWave()
                   .Add(new WaveElement(2000, enemyTemplateNames[UnityEngine.Random.Range(0, enemyTemplateNames.Length)], level, Location(-1.8f,  -4.8f)))
                   .Add(new WaveElement(2000, enemyTemplateNames[UnityEngine.Random.Range(0, enemyTemplateNames.Length)], level, Location(   0f, -11.2f)))
                   .Add(new WaveElement(2000, enemyTemplateNames[UnityEngine.Random.Range(0, enemyTemplateNames.Length)], level, Location( 1.8f,  -4.8f)))
               });
    }

    /// <summary>
    /// Takes z first and x second and passes FixedLocation(x, 0, z). For example, Location(3.6f,
    /// -8f) yields FixedLocation(-8, 0, 3.6), and Location(1f) uses x = BACKROW to give (-15, 0,
    /// 1).
    /// </summary>
    public static FixedLocation Location(float z, float x = BACKROW)
    {
        return new FixedLocation(x, 0, z);
    }
}
