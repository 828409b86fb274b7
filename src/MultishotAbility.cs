/*
 * Fires one instant bullet at each enemy in turn, one shot every 250 ms, and is driven by Tick
 * rather than the inherited animation states. Start only resets the counters and marks the ability
 * active. The next Tick collects the enemies (phase 1), later ticks shoot through that list (phase
 * 2), and running past its end sets phase 0 and clears IsActive.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultishotAbility : SimpleBattleAbility
{
    private const int TIME_BETWEEN_SHOTS = 250;

    private int MillisecondsToNextShot;
    private int Phase;
    private int TargetIndex;
    private float DamageMultiplier;
    private List<Creature> Enemies = new List<Creature>();

    public MultishotAbility(
        string name,
        int cooldownInMs,
        int charges,
        float damageMultiplier) : base(name, cooldownInMs, charges)
    {
        DamageMultiplier = damageMultiplier;
    }

    static ProjectileTemplate Template = ProjectileDatabase.InstantBullet;

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        this.TargetIndex = 0;
        this.Phase = 1;
        this.MillisecondsToNextShot = 0;
        this.IsActive = true;

        return false;
    }

    public override bool Tick(Creature originator, Battle battle, int milliseconds)
    {
        switch (this.Phase) {
            // Finished.
            case 0:
                break;

            // Find enemies.
            case 1:
                // The list field is reused between uses, so it is cleared before being filled with
                // the enemies present now.
                Enemies.Clear();
                CreatureSearch.GetEnemies(battle, originator, originator.GetFaction(), Enemies);
                this.Phase = 2;
                break;

            // Shooting.
            case 2:
                this.MillisecondsToNextShot -= milliseconds;
                // A long tick can fire several shots: with 234 ms left, a 600 ms tick leaves -366,
                // fires, goes to -116, fires again and stops at 134.
                while (this.MillisecondsToNextShot <= 0) {
                    // Validate enemy.
                    if (TargetIndex >= 0 && TargetIndex < Enemies.Count) {
                        Creature target = Enemies[TargetIndex];
                        if (target != null && !target.IsDead) {
                            float attackPower = User.GetAttackPower(DamageType.PHYSICAL);

                            battle.SpawnInstantBullet(User, target, DamageType.PHYSICAL, SecondaryDamageType.BULLET, attackPower, /*delayFromOrigin:*/ 0, this.DamageMultiplier * Battle.DamageSpread() * this.User.TryCrit(), Template);

                            User.AimAt(target.PositionToAimAt, /*delay:*/ 0);
                            User.StrikeSlashFire();

                            // Time is added only when a shot is fired, so null or dead entries are
                            // skipped in the same pass without costing a delay.
                            this.MillisecondsToNextShot += TIME_BETWEEN_SHOTS;
                        }

                        TargetIndex++;
                    }
                    // Finish ability without walking back.
                    else {
                        Phase = 0;
                        IsActive = false;
                        break;
                    }
                }
                break;
        }

        return base.Tick(originator, battle, milliseconds);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(Template);
    }
}
