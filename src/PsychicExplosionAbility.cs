/*
 * Area ability that spawns a delayed explosion on each enemy at once. Start animates without
 * checking any target, and the fire event spawns one explosion per enemy before moving to
 * completion.
 */
using System.Collections.Generic;

public class PsychicExplosionAbility : SimpleBattleAbility
{
    private int Phase;
    private float DamageMultiplier;

    public PsychicExplosionAbility(
        string name,
        int cooldownInMs,
        int charges,
        float damageMultiplier) : base(name, cooldownInMs, charges)
    {
        DamageMultiplier = damageMultiplier;
    }

    static ProjectileTemplate Template = ProjectileDatabase.Explosion;

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        this.SetContext(originator, battle, target);
        this.SetState(STATE_ANIMATE);
        return true;
    }

    protected override void OnFireAnimationEvent()
    {
        // The enemy list is taken when the fire event arrives, not when the ability starts.
        List<Creature> enemies = CreatureSearch.GetEnemies(this.Battle, this.Originator, this.Originator.GetFaction(), (List<Creature>)null);
        // Spread and crit are rolled separately for each explosion. Each explosion has radius 2.0,
        // damage equal to technological attack power times DamageMultiplier, and a 500 ms delay
        // from origin.
        for (int i = 0; i < enemies.Count; i++)
        {
            // NOTE: Even though all are normal explosion projectiles, they are grouped into one creature complete "Fire Event" case meaning they all trigger together.
            this.Battle.SpawnExplosion(this.Originator, enemies[i].Position, 2.0f, DamageType.TECHNOLOGICAL,
                this.Originator.GetAttackPower(DamageType.TECHNOLOGICAL) * DamageMultiplier,
                Battle.DamageSpread() * this.Originator.TryCrit(), /*delayFromOrigin:*/ 500,
                this.Originator.GetFaction(), Template);
        }

        this.SetState(STATE_COMPLETE);
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.IGNITE;
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(Template);
    }
}
