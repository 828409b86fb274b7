/// <summary>
/// Charged laser shot that also spends its activation cost from the battle's resources when it
/// fires. Start retargets when needed, turns and aims at the target, and animates only for a living
/// one. The fire event spawns an instant bullet with a 1100 ms delay from origin, spends the cost
/// with a visual for each spent resource, and sets a 1500 ms completion delay.
/// </summary>
public class ResourceDepletionAbility : SimpleBattleAbility
{
    private float DamageMultiplier;

    public ResourceDepletionAbility(
        string name,
        int cooldownInMs,
        int charges,
        float damageMultiplier) : base(name, cooldownInMs, charges)
    {
        this.DamageMultiplier = damageMultiplier;
    }

    static ProjectileTemplate Template = ProjectileDatabase.ChargedShot;

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        if (target == null || target.IsDead)
        {
            target = this.GetTarget(originator, battle);
        }

        this.SetContext(originator, battle, target);

        // NOTE: This fixes the beam fire direction issue.
        if (target != null)
        {
            this.Originator.TurnTo(target.PositionToAimAt);
            this.Originator.AimAt(target.PositionToAimAt, /*delay:*/ 0);
        }

        if (target != null && !target.IsDead)
        {
            this.IsActive = true;
            this.SetState(STATE_ANIMATE);
        }
        return true;
    }

    protected override CreatureAnimationState GetTargetAnimationState()
    {
        return CreatureAnimationState.AUTO_ATTACK;
    }

    protected override void OnFireAnimationEvent()
    {
        this.Projectile = this.Battle.SpawnInstantBullet(this.Originator, this.Target, DamageType.TECHNOLOGICAL, SecondaryDamageType.LASER,
            this.Originator.GetAttackPower(DamageType.TECHNOLOGICAL),
            /*delayFromOrigin:*/ 1100,
            this.DamageMultiplier * Battle.DamageSpread() * this.Originator.TryCrit(), Template);

        // If an overridden cost is set, that cost is the one spent here.
        AbilityResources cost = this.GetActivationCost();
        if (cost != null)
        {
            AbilityResource[] resourceArray = this.Battle.GetResourceArray();
            AbilityResources costActual = this.Battle.UseResources(cost);
           
            // Nothing is shown when UseResources returns null.
            if (costActual != null)
            {
                // NOTE: This needs to be downwards because each bullet is spawned from the currently available resource and cost is set to 2 (AP, MANA) for example.
                for (int i = resourceArray.Length - 1; i >= 0; i--)
                {
                    // Example: a cost of 2 MANA with slots [AP, MANA, MANA, MANA] spawns spend
                    // visuals for slots 3 and 2, counting the remaining MANA down from 2 to 0. AP
                    // slots never get a visual.
                    if (resourceArray[i] != AbilityResource.AP && costActual.GetResource(resourceArray[i]) > 0)
                    {
                        this.Battle.SpawnAbilityResourceSpend(resourceArray[i], i);
                        costActual.AddResource(resourceArray[i], -1);
                    }
                }
            }
        }

        this.CompletionDelayInMs = SPEED_1500;
        this.SetState(STATE_COMPLETE);
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        assetBundles.AddRequiredAssetBundles(Template);
    }
}
