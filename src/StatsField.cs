/*
 * An area that applies a stats status effect to enemies of its faction inside a sphere, again and
 * again, until its duration ends.
 */
using UnityEngine;

public class StatsField : BattleObject 
{
    private float Radius;
    private int RemainingDuration;
    private int TimeToNextScan;
    private int ScanPeriod;
    private int ApplyPeriod;
    private Stats Stats;
    private Faction Faction;
    private StatusEffectType StatusEffectType;

    public StatsField(Vector3 position, float radius, int durationInMs, int scanPeriod, int applyPeriod, Stats stats, Faction faction, StatusEffectType statusEffectType)
    {
        this.Position = position;
        this.Radius = radius;
        this.RemainingDuration = durationInMs;
        this.ScanPeriod = scanPeriod;
        this.ApplyPeriod = applyPeriod;
        this.Stats = stats;
        this.Faction = faction;
        this.StatusEffectType = statusEffectType;
    }

    public override void OnInstantiate(GameObject go)
    {
        this.Go = go;
        this.Go.transform.position = this.Position;
    }

    public override void Tick(Battle battle, int milliseconds)
    {
        if (IsDead)
            return;
        // TimeToNextScan starts at zero, so the first tick scans at once. The loop catches up on
        // missed scans: a 250 ms tick with a 100 ms period scans three times. The loop needs a
        // positive ScanPeriod to end.
        this.TimeToNextScan -= milliseconds;
        while (TimeToNextScan <= 0)
        {
            this.TimeToNextScan += this.ScanPeriod;

            var list = CreatureSearch.GetEnemiesInSphere(battle, Faction, Position, Radius);
            for (int i =0, count = list.Count;i< count; ++i)
            {
                battle.AddStatusEffect(list[i], new StatsStatusEffect(this.Stats, this.ApplyPeriod), this.StatusEffectType);
            }
        }
        // Duration is checked after scanning, so the final tick still applies effects before the
        // field dies.
        this.RemainingDuration -= milliseconds;
        if (this.RemainingDuration <= 0)
        {
            this.Die();
        }
    }
}
