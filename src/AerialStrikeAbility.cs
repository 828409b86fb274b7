/*
 * Runs an airstrike in three steps. Start switches to the animation state; the Fire animation
 * event spawns the Airstrike object and schedules completion; each later "AirstrikeBombHit" event
 * damages the enemies. DamagePerBomb, which is fixed at the Fire event, is shared by the spawn and
 * the hit handling.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls in an airstrike whose bombs sweep the field; every bomb hit damages all enemies.
/// </summary>
public class AerialStrikeAbility : SimpleBattleAbility
{
    // Airstrike drops a bomb every 500 ms for 5000 ms, the last one as it ends.
    const int BOMBS = 11;

    static ProjectileTemplate Template = ProjectileDatabase.Airstrike;
    static ProjectileTemplate BombTemplate = ProjectileDatabase.AirstrikeBomb;

    float DamageMultiplier;
    float DamagePerBomb;

    public AerialStrikeAbility(string name, int cooldownInMs, int charges, float damageMultiplier) : base(name, cooldownInMs, charges)
    {
        DamageMultiplier = damageMultiplier;
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        SetContext(originator, battle, target);
        SetState(STATE_ANIMATE);
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        // Attack power is split over BOMBS, so all the bombs together carry one attack's power:
        // 110 power gives 10 per bomb.
        DamagePerBomb = Originator.GetAttackPower(DamageType.PHYSICAL) / BOMBS;
        Projectile = Battle.SpawnAirstrike(Originator, DamagePerBomb, DamageMultiplier, Originator.GetFaction(), Template, BombTemplate);
        CompletionDelayInMs = SPEED_1500;
        SetState(STATE_COMPLETE);
    }

    public override void HandleAnimationEvent(AnimationEvent animationEvent)
    {
        // Hits count only while the ability is active; each event looks up the enemies at that
        // moment and rolls spread and crit separately for each of them.
        if (IsActive && animationEvent.stringParameter == "AirstrikeBombHit")
        {
            List<Creature> enemies = CreatureSearch.GetEnemies(Battle, Originator, Originator.GetFaction());
            for (int i = 0; i < enemies.Count; i++)
            {
                enemies[i].OnHitByAttack(Originator, DamageType.PHYSICAL, SecondaryDamageType.EXPLOSIVE, DamagePerBomb, DamageMultiplier * Battle.DamageSpread() * Originator.TryCrit());
            }
        }
        // Every event, bomb hits included, is still passed on to the base handling.
        base.HandleAnimationEvent(animationEvent);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        // Both the strike template and the bomb template are listed, so both asset bundles count
        // as required.
        assetBundles.AddRequiredAssetBundles(Template);
        assetBundles.AddRequiredAssetBundles(BombTemplate);
    }
}
