/*
 * Keeps one lazily created registry of enemy templates, each keyed by its Name and filled once by
 * the constructor from hard-coded definitions. Every template pairs a key with a second string, a
 * prefab or asset path and a MonsterStatsCurve. Some also carry resistances, active abilities, an
 * AbilityResourceDistribution or an AI config. Get returns the stored template, or logs an error
 * and returns null, so callers must handle null for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDatabase
{
    private static EnemyDatabase _Instance;

    /// <summary>
    /// Lookup uses the default string comparer, so keys are case-sensitive: "boss3Minion" and
    /// "boss3minion" would be different entries.
    /// </summary>
    private Dictionary<string, EnemyTemplate> Templates = new Dictionary<string, EnemyTemplate>();

    public EnemyDatabase()
    {
        LoadFromCode();
    }

    public static EnemyDatabase Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new EnemyDatabase();
            return _Instance;
        }
    }

    private void Add(EnemyTemplate template)
    {
        // Uses the indexer, so a second template with the same Name replaces the first instead of
        // throwing.
        Templates[template.Name] = template;
    }

    public EnemyTemplate Get(string name)
    {
        EnemyTemplate et;
        if (Templates.TryGetValue(name, out et))
            return et;
        GameLogic.DebugLogError("Could not find enemy template (" + name + ")");
        return null;
    }

    /// <summary>
    /// Entries use positional arguments. The fifth slot holds a Resistances object only in captor
    /// and null elsewhere. The ninth holds an ActiveAbility array, the tenth an
    /// AbilityResourceDistribution and the eleventh an AI config, with null filling unused slots.
    /// Sturdy and melee pass only the first four. Chained calls (SetStatusEffectScale on a
    /// template, SetFixedStats on a curve) pass their return value straight on, so that value is
    /// what gets stored.
    /// </summary>
    private void LoadFromCode()
    {
        // Captor
        Add(new EnemyTemplate("captor", "RangedEnemy", "Prefabs/Battle/Creatures/CaptureBotA_R3", new MonsterStatsCurve(3.5f, 10f, .8f, .4f),
            new Resistances(Resistance.NORMAL), null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("TinyMissile", 1) }));

        // Enrager
        ActiveAbility[] eActiveAbilities = new ActiveAbility[] { ActiveAbility.ForMonster("TinyMissile", 1), ActiveAbility.ForMonster("Repair", 1) };
        // Enrager's ability array is built beforehand in eActiveAbilities, and it passes an
        // explicit trailing null, a ten-argument form unlike the nine-argument entries.
        Add(new EnemyTemplate("enrager", "Enrager", "Prefabs/Battle/Creatures/CaptureBotA",
            new MonsterStatsCurve(2, 10, .9f, .3f), null, null, null, null, eActiveAbilities, null).SetStatusEffectScale(Vector3.one * 2));

        // Swarm
        SwarmAIConfig sConfig = new SwarmAIConfig(3);
        // Each swarm entry gets a freshly built AbilityResourceDistribution and SwarmAIConfig, so
        // the two templates never share these objects even though the distributions have identical
        // arguments.
        AbilityResourceDistribution sResources = new AbilityResourceDistribution(1, 0, 0, 0, 0, 0, 0);
        // swarmMission1 differs from swarm only in its SwarmAIConfig argument (3 versus 2) and the
        // first two MonsterStatsCurve arguments (1, 15 versus 2, 8).
        Add(new EnemyTemplate("swarmMission1", "Swarm", "Prefabs/Battle/Creatures/ArtilleryBotA",
            new MonsterStatsCurve(1, 15, .6f, 1), null, null, null, null, null, sResources, sConfig));
        sConfig = new SwarmAIConfig(2);
        sResources = new AbilityResourceDistribution(1, 0, 0, 0, 0, 0, 0);
        Add(new EnemyTemplate("swarm", "Swarm", "Prefabs/Battle/Creatures/ArtilleryBotA",
            new MonsterStatsCurve(2, 8, .6f, 1), null, null, null, null, null, sResources, sConfig));

        // Sturdy
        Add(new EnemyTemplate("sturdy", "RangedEnemy", "Prefabs/Battle/Creatures/ArtilleryBotA_R1",
            new MonsterStatsCurve(4.9f, 15, 1, 1)));
        // Melee
        Add(new EnemyTemplate("melee", "MeleeEnemy", "Prefabs/Battle/Creatures/ArtilleryBotA_R1",
            new MonsterStatsCurve(3, 9, 1.2f, 1)));

        //Boss1
        Boss1AIConfig bConfig = new Boss1AIConfig(-2);
        // The three boss1 variants share type string, prefab, curve and scale; they differ only in
        // the Boss1AIConfig each receives (-2, 8 and 13).
        Boss1AIConfig bHardConfig = new Boss1AIConfig(8);
        Boss1AIConfig bFormidableConfig = new Boss1AIConfig(13);
        // Vector3.one * 2 gives a scale of (2, 2, 2); boss4 later uses * 3 for (3, 3, 3).
        Add(new EnemyTemplate("boss1", "Boss1", "Prefabs/Battle/Creatures/ArtilleryBotB",
            new MonsterStatsCurve(5, 8, 1, 1), null, null, null, null, null, null, bConfig).SetStatusEffectScale(Vector3.one * 2));
        Add(new EnemyTemplate("boss1hard", "Boss1", "Prefabs/Battle/Creatures/ArtilleryBotB",
            new MonsterStatsCurve(5, 8, 1, 1), null, null, null, null, null, null, bHardConfig).SetStatusEffectScale(Vector3.one * 2));
        // Later entries reuse setups under new keys. boss3Minion repeats suicider's type string,
        // prefab and abilities with a smaller first curve argument (2 versus 5). boss5Haster
        // repeats haster's type string, prefab and Haste setup with a different curve. Each
        // TurnBasedAbilityAIConfig names an ability also listed in the same template's
        // ActiveAbility array. Healer uses the asset path that HeroDatabase gives the Engineer
        // hero.
        Add(new EnemyTemplate("boss1formidable", "Boss1", "Prefabs/Battle/Creatures/ArtilleryBotB",
            new MonsterStatsCurve(5, 8, 1, 1), null, null, null, null, null, null, bFormidableConfig).SetStatusEffectScale(Vector3.one * 2));


        // Sniper
        Add(new EnemyTemplate("sniper", "Sniper", "Prefabs/Battle/Creatures/ArtilleryBotA_R2",
            new MonsterStatsCurve(2, 6, .3f, 1), null, null, null, null,
            new ActiveAbility[] { ActiveAbility.ForMonster("ChargedShot", 1), ActiveAbility.ForMonster("Multishot", 1) }).SetStatusEffectScale(Vector3.one * 2));

        // Boss2
        Add(new EnemyTemplate("boss2", "Boss2", "Prefabs/Battle/Creatures/ArtilleryBotB",
            new MonsterStatsCurve(8, 8, .5f, .2f), null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("TinyMissile", 1), ActiveAbility.ForMonster("Mark", 1) }).SetStatusEffectScale(Vector3.one * 2));

        // Suicider
        Add(new EnemyTemplate("suicider", "Suicider", "Prefabs/Battle/Creatures/TinyBotA",
            new MonsterStatsCurve(5, 10, .6f, 1), null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("Detonate", 1), ActiveAbility.ForMonster("Mark", 1) }));

        // Haster
        Add(new EnemyTemplate("haster", "Ability", "Prefabs/Battle/Creatures/CaptureBotA_R1",
            new MonsterStatsCurve(2, 10, 1, .3f), null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("Haste", 1) },
            null, new TurnBasedAbilityAIConfig(Creature.FriendTarget, "Haste")).SetStatusEffectScale(Vector3.one * 2));

        // Healer
        Add(new EnemyTemplate("healer", "Healer", "assets://hero/engineer", new MonsterStatsCurve(3, 10, 1, .5f),
            null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("Repair", 1), ActiveAbility.ForMonster("Sentry", 1) }));

        // Magnetic Beacon
        Add(new EnemyTemplate("magneticBeacon", "MagneticBeacon", "Prefabs/Battle/Heroes/Male",
            new MonsterStatsCurve(2, 5, 1, 1).SetFixedStats(new Stats().Set(Stat.CHARMED, 2).Set(Stat.SPEED, 2000).Set(Stat.SCIENCE, 50)), 
            null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("Taunt", 1) }));
        
        // Boss3
        Add(new EnemyTemplate("boss3", "Boss3", "Prefabs/Battle/Creatures/ArtilleryBotB",
            new MonsterStatsCurve(10, 8, 1.1f, 1), null, null, null, null,
            new ActiveAbility[] { ActiveAbility.ForMonster("MartyrsShieldAll", 1), ActiveAbility.ForMonster("ReflectAll", 1), ActiveAbility.ForMonster("Haste", 3), ActiveAbility.ForMonster("Ignite", 3) }).SetStatusEffectScale(Vector3.one * 2));

        // Suicider
        Add(new EnemyTemplate("boss3Minion", "Suicider", "Prefabs/Battle/Creatures/TinyBotA",
            new MonsterStatsCurve(2, 10, .6f, 1), null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("Detonate", 1), ActiveAbility.ForMonster("Mark", 1) }));

        // TinySwarm
        Add(new EnemyTemplate("tinySwarm", "TinySwarm", "Prefabs/Battle/Creatures/TinyBotA_R3",
            new MonsterStatsCurve(1, 15, .8f, .6f), null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("Ignite", 4), ActiveAbility.ForMonster("ChargedShot", 1) }));

        // Bulky B
        Add(new EnemyTemplate("bulkyB", "BulkyHealer", "Prefabs/Battle/Creatures/BulkyBot_B_R1",
            new MonsterStatsCurve(6, 10, .6f, 1), null, null, null, null, 
            new ActiveAbility[] { ActiveAbility.ForMonster("Repair", 1), ActiveAbility.ForMonster("Reclamation", 1), ActiveAbility.ForMonster("ConcussionPunch", 1) }));

        // Boss4
        Add(new EnemyTemplate("boss4", "Boss4", "Prefabs/Battle/Creatures/BulkyBot_A_boss",
            new MonsterStatsCurve(20, 10, .7f, 1), null, null, null, null,
            new ActiveAbility[] { ActiveAbility.ForMonster("Punch", 1), ActiveAbility.ForMonster("PsychicExplosion", 1) }).SetStatusEffectScale(Vector3.one * 3));

        // Boss5
        Add(new EnemyTemplate("boss5", "Boss5", "Prefabs/Battle/Creatures/BulkyBot_B_boss",
            new MonsterStatsCurve(15, 8, .8f, 1), null, null, null, null, 
            new ActiveAbility[] { ActiveAbility.ForMonster("LaserPunch", 1), ActiveAbility.ForMonster("ConcussionPunch", 1), ActiveAbility.ForMonster("MartyrsShield", 1) }).SetStatusEffectScale(Vector3.one * 2));

        // Boss5Haster
        Add(new EnemyTemplate("boss5Haster", "Ability", "Prefabs/Battle/Creatures/CaptureBotA_R1",
            new MonsterStatsCurve(4, 15, .6f, 1), null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("Haste", 1) },
            null, new TurnBasedAbilityAIConfig(Creature.FriendTarget, "Haste")).SetStatusEffectScale(Vector3.one * 2));

        // Boss5Charger
        Add(new EnemyTemplate("boss5Charger", "Ability", "Prefabs/Battle/Creatures/CaptureBotA_R2",
            new MonsterStatsCurve(4, 15, .6f, 1), null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("Charge", 1) },
            null, new TurnBasedAbilityAIConfig(Creature.FriendTarget, "Charge")).SetStatusEffectScale(Vector3.one * 2));

        // System Overclocker
        Add(new EnemyTemplate("systemOverclocker", "SystemOverclocker", "Prefabs/Battle/Creatures/LargeTinyBotA",
            new MonsterStatsCurve(5, 7, .8f, 1), null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("SystemOverclock", 3), ActiveAbility.ForMonster("ChargedShot", 1) },
            null, new TurnBasedAbilityAIConfig(Creature.SelfTarget, "SystemOverclock")).SetStatusEffectScale(Vector3.one * 2));

        // Yellow Depletor
        Add(new EnemyTemplate("yellowDepletor", "Ability", "Prefabs/Battle/Creatures/LargeTinyBotA_R1",
            new MonsterStatsCurve(3, 10, .8f, 1), null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("DecayLaser", 1) },
            null, new TurnBasedAbilityAIConfig(Creature.AutoAttackTarget, "DecayLaser")).SetStatusEffectScale(Vector3.one * 2));

        // Cutter
        Add(new EnemyTemplate("cutter", "Ability", "Prefabs/Battle/Heroes/Male",
            new MonsterStatsCurve(15,10,1,.3f).SetFixedStats(new Stats().Set(Stat.ATTACK, 5).Set(Stat.SPEED, 1200 ).Set(Stat.CUTS, -20)),
            null, null, null, null, new ActiveAbility[] { ActiveAbility.ForMonster("Cut", 1) },
            null, new TurnBasedAbilityAIConfig(Creature.AutoAttackTarget, "Cut")));
    }

}
