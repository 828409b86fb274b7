/// <summary>
/// Explodes the creature. Can be used for a "Self-catastrophe" mechanic.
/// </summary>
public class DetonateAbility : SimpleBattleAbility
{

    static ProjectileTemplate Template = ProjectileDatabase.Explosion;

    /// <summary>
    /// The phase runs 0 while idle, 1 to spawn explosions on the next Tick, and 2 to count the
    /// completion delay down until the caster dies.
    /// </summary>
    int Phase = 0;
    float DamageMultiplier;

    public DetonateAbility(string name, int cooldownInMs, int charges, float damageMultiplier) : base(name, cooldownInMs, charges)
    {
        DamageMultiplier = damageMultiplier;
    }

	/// <summary>
	/// The state machine is bypassed: Start only arms Phase 1 and the delay, and returns false, and
	/// all the work happens in Tick.
	/// </summary>
	public override bool Start(Creature originator, Battle battle, Creature target)
	{
        IsActive = true;

        Phase = 1;
        this.CompletionDelayInMs = SPEED_500;
		return false;
	}

    public override bool Tick(Creature originator, Battle battle, int milliseconds)
    {
        switch (Phase)
        {
            // The default label shares case 0, so any unexpected phase value does nothing.
            default:
            case 0: break;

            case 1:
                // One explosion spawns at each enemy's position. Its power is technological attack
                // power times DamageMultiplier, for example 40 × 1.5 = 60, with a separate factor
                // of spread times crit.
                var enemies = CreatureSearch.GetEnemies(battle, originator, originator.GetFaction());

                for(int i=0; i<enemies.Count; i++)
                {
                    battle.SpawnExplosion(originator, enemies[i].Position, 2, DamageType.TECHNOLOGICAL, originator.GetAttackPower(DamageType.TECHNOLOGICAL)* DamageMultiplier, Battle.DamageSpread() * originator.TryCrit(), 500, originator.GetFaction(), Template);
                }
                    // The explosion at the caster's own position is passed zero for both damage
                    // values.
                    battle.SpawnExplosion(originator, originator.Position, 2, DamageType.TECHNOLOGICAL, 0, 0, 500, originator.GetFaction(), Template);
                // Moving to phase 2 at once makes the explosions spawn on a single tick only.
                Phase = 2;
                break;
             case 2:
                // The delay set in Start is reduced by the elapsed milliseconds. The check is
                // strictly below zero, so a delay that lands exactly on 0 waits one more tick
                // before Die.
                this.CompletionDelayInMs -= milliseconds;
                if (CompletionDelayInMs < 0 )
                {
                    originator.Die();
                }
                break;
        }
        // The base Tick runs on every call, whatever the phase.
        return base.Tick(originator, battle, milliseconds);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(Template);
    }
}
