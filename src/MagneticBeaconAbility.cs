/// <summary>
/// The cast spawns one creature by the fixed name "magneticBeacon" through SpawnEnemy, 1.66 units
/// left of the caster. It gives that creature a timed life of DurationInMs and a HITPOINTS bonus
/// equal to the caster's HITPOINTS stat times HpBonusMultiplier for 1000000 ms, then heals it by
/// its maximum hitpoints. Start returns true even if nothing spawns, and the spawned creature's
/// bundles are registered through EnemyDatabase.
/// </summary>
public class MagneticBeaconAbility : SimpleBattleAbility
{
    const string NAME_OF_SPAWNED_CREATURE = "magneticBeacon";

    int DurationInMs;

    float HpBonusMultiplier;

    public MagneticBeaconAbility(string name, int cooldownInMs, int charges, float hpBonusMultiplier, int durationInMs) : base(name, cooldownInMs, charges)
    {
        HpBonusMultiplier = hpBonusMultiplier;
        DurationInMs = durationInMs;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        var spawned = battle.SpawnEnemy(NAME_OF_SPAWNED_CREATURE, 1, originator.Position + UnityEngine.Vector3.left * 1.66f );
        if(spawned != null)
        {
            battle.AddStatusEffect(spawned, new TimedLifeStatusEffect(DurationInMs), StatusEffectType.TIMED_LIFE);
            battle.AddStatusEffect(spawned, new StatsStatusEffect(new Stats().Set(Stat.HITPOINTS, originator.GetStat(Stat.HITPOINTS, false) * HpBonusMultiplier), 1000000), StatusEffectType.NONE);
            // The heal has to come after the hitpoint bonus so that the raised maximum is filled.
            spawned.Heal(spawned.GetMaxHitpoints() );
        }
        return true;
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(EnemyDatabase.Instance.Get(NAME_OF_SPAWNED_CREATURE));
    }
}
