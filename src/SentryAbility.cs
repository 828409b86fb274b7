/*
 * Turret ability that places a sentry near the originator on the fire event. Start always
 * animates, whether or not a target is found. The sentry receives the target, technological attack
 * power times DamageMultiplier, Ammo and DurationInMs. A counter spreads successive sentries
 * around a base point.
 */
using UnityEngine;

public class SentryAbility : SimpleBattleAbility
{
    private int sentriesSpawned;
    private float DamageMultiplier;
    private int Ammo;
    private int DurationInMs;

    public SentryAbility(
        string name,
        int cooldownInMs,
        int charges,
        float damageMultiplier,
        int ammo,
        int durationInMs) : base(name, cooldownInMs, charges)
    {
        this.DamageMultiplier = damageMultiplier;
        this.Ammo = ammo;
        this.DurationInMs = durationInMs;
    }

    static ProjectileTemplate SentryTemplate = ProjectileDatabase.Sentry;
    static ProjectileTemplate SentryBulletTemplate = ProjectileDatabase.SentryBullet;

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        if (target == null || target.IsDead)
        {
            target = this.GetTarget(originator, battle);
        }

        this.SetContext(originator, battle, target);
        this.SetState(STATE_ANIMATE);
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.ATTACK_ABILITY;
    }

    protected override void OnFireAnimationEvent()
    {
        Vector3 offsetPosition;
        // Each sentry turns the offset 135 degrees further, at radius 0.6: the first eight use 0,
        // 135, 270, 45, 180, 315, 90 and 225 degrees, and then the cycle repeats.
        Vector3 offsetDirection = Quaternion.Euler(0, this.sentriesSpawned % 8 * 135, 0) * Vector3.left;

        if (this.IsEnemySkill)
        {
            // Vector3.left * -2 places enemy sentries 2 units toward +x, while hero sentries go 4
            // units toward -x.
            offsetPosition = this.Originator.Position + Vector3.left * -2 + offsetDirection * 0.6f;
        }
        else
        {
            offsetPosition = this.Originator.Position + Vector3.left * 4 + offsetDirection * 0.6f;
        }

        this.Battle.SpawnSentry(this.Originator, this.Target, offsetPosition, this.Originator.GetAttackPower(DamageType.TECHNOLOGICAL) * this.DamageMultiplier, this.Ammo, this.DurationInMs, this.Originator.GetFaction(), SentryTemplate, SentryBulletTemplate);
        // The counter is never reset, so the placement pattern continues across uses.
        this.sentriesSpawned++;
        this.SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(SentryTemplate);
        assetBundles.AddRequiredAssetBundles(SentryBulletTemplate);
    }
}
