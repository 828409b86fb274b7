/*
 * Runs a fighter's basic attack as a small state machine spread across Start, Tick and animation
 * events. Start checks the target and picks an animation; unarmed fighters first walk up to the
 * target. Tick waits for that animation, then triggers the strike, and the "Fire" animation event
 * spawns the weapon's projectile. After the projectile is gone and a short delay passes, the
 * ability completes, though unarmed fighters walk back to their spawn point first. State values: 0
 * waits for the animation, 1 waits for "Fire", 2 waits for the projectile and delay, 3 is the
 * approach walk, 4 is the return walk.
 */
using UnityEngine;

public class AutoAttackAbility : SimpleBattleAbility
{
    private float PRIMARY_RESOURCE_CHANCE = 0.75f;

    /// <summary>
    /// Milliseconds still to wait in state 2 after the projectile is gone. FireProjectile sets it
    /// per weapon, and Tick counts it down.
    /// </summary>
    private int delay;

    /// <summary>
    /// Animation that Tick waits for in state 0 before it triggers the strike.
    /// </summary>
    private CreatureAnimationState TargetAnimationState;

    public AutoAttackAbility( string name, int cooldownInMs, int charges ) : base( name, cooldownInMs, charges ) {}

    public override bool Start( Creature originator, Battle battle, Creature target )
    {
        // Stores originator, battle and target so that Tick and the event handlers can read them
        // as Originator, Battle and Target.
        SetContext( originator, battle, target );
        // Start reports true even when DoAutoAttack returns early for a dead target or peace. In
        // those cases IsActive is not set here.
        DoAutoAttack( battle, originator, target, 1000.0f );

        return true;
    }
    
    private void DoAutoAttack( Battle battle, Creature attacker, Creature autoAttackTarget, float range )
    {
        if ( autoAttackTarget == null || autoAttackTarget.IsDead ) {
            return;
        }
        
        // PEACE works as a probability against Random.value in [0,1]. With PEACE 0.3, about 30% of
        // attacks are cancelled and the attacker drops this target.
        if ( Random.value < autoAttackTarget.GetStat( Stat.PEACE ) ) {
            attacker.SetAutoAttackTarget( null );
            return;
        }
        
        // Clears the previous attack's projectile so state 2 cannot wait on a stale one.
        Projectile = null;
        State = 0;

        IsActive = true;

        WeaponType weaponType = attacker.GetWeaponType();
        
        switch ( weaponType )
        {
        case WeaponType.BLOWDART:
            TargetAnimationState = CreatureAnimationState.IDLE;
            break;
        
        case WeaponType.NONE:
            // Unarmed fighters go to state 3 and walk in; the attack itself starts from the
            // "MoveEnd" animation event.
            State = 3;
            // The stopping distance is the sum of both creatures' status-effect scale x values, so
            // larger bodies stop farther apart.
            MoveIntoRange( Target.Position, Originator.Representation.GetStatusEffectScale().x + Target.Representation.GetStatusEffectScale().x );
            return;

        default:
            TargetAnimationState = CreatureAnimationState.AUTO_ATTACK;
            break;
        }
        
        attacker.TurnTo( autoAttackTarget.PositionToAimAt );
        attacker.AimAt( autoAttackTarget.PositionToAimAt, 0 );
        attacker.Representation.SetTargetAnimationState( TargetAnimationState );
    }

    private void MoveIntoRange( Vector3 targetPosition, float minDistance = 0.5f )
    {
        // If the originator is farther than minDistance, the goal is pulled back toward it by
        // minDistance. For example, originator at (0,0,0), target at (10,0,0) and minDistance 2
        // give a goal of (8,0,0), moved to with 1000. Otherwise it moves straight to the position
        // with 0.
        float distance = Vector3.Distance( Originator.Position, targetPosition );
        
        if ( distance > minDistance )
        {
            targetPosition += (Originator.Position - targetPosition).normalized * minDistance;
            Originator.MoveTo( targetPosition, 1000, null );
        }
        else
        {
            Originator.MoveTo( targetPosition, 0, null );
        }
    }

    public override bool Tick( Creature originator, Battle battle, int milliseconds )
    {
        if ( IsActive )
        {
            // States 1, 3 and 4 move on only through HandleAnimationEvent, so Tick has nothing to
            // do in them.
            switch ( State )
            {
            case 0:
                // Strikes once the creature reaches the chosen animation. The state changes first,
                // so the strike fires only once.
                if ( originator.IsInAnimationState( TargetAnimationState ) )
                {
                    State = 1;
                    Originator.StrikeSlashFire( 0 );
                }
                break;

            case 2:
                if ( Projectile == null || Projectile.IsDead )
                {
                    // The delay only runs down after the projectile has died. For a laser (200 ms)
                    // with 16 ms ticks, 13 ticks bring it to -8 and end the wait.
                    delay -= milliseconds;
                    if ( delay <= 0 )
                    {
                        // Unarmed fighters walk back to their spawn point; minDistance 0 means the
                        // goal is the spawn point itself.
                        if ( Originator.GetWeaponType() == WeaponType.NONE )
                        {
                            State = 4;
                            MoveIntoRange( Originator.SpawnPosition, 0.0f );
                        }
                        else
                        {
                            IsActive = false;
                            Complete();
                        }
                    }
                }
                break;
            }
        }

        // The return value tells the caller whether the ability still needs ticks.
        return IsActive;
    }

    public override bool IsReady( Battle battle )
    {
        // Auto attacks are held back during tutorial step 5 even when the base checks pass.
        return base.IsReady( battle ) && !battle.IsInTutorialStep( 5 );
    }
    
    public override void HandleAnimationEvent( AnimationEvent animationEvent )
    {
        switch ( animationEvent.stringParameter )
        {
        case "MoveEnd":
            // After the approach walk, switches to the attack animation and goes back to state 0,
            // so the next Tick triggers the strike. State is now 0, so the state 4 check below is
            // skipped.
            if ( State == 3 )
            {
                Originator.Representation.SetTargetAnimationState( CreatureAnimationState.AUTO_ATTACK );
                TargetAnimationState = CreatureAnimationState.AUTO_ATTACK;
                State = 0;
            }
            
            // End of the return walk: idles and finishes the ability.
            if ( State == 4 )
            {
                Originator.Representation.SetTargetAnimationState( CreatureAnimationState.IDLE );
                IsActive = false;
                Complete();
            }
            break;

        case "Fire":
            // The state check ignores "Fire" events outside the strike. The fighter turns and aims
            // again because the target may have moved since the attack began.
            if ( State == 1 )
            {
                Originator.TurnTo( Target.PositionToAimAt );
                Originator.AimAt( Target.PositionToAimAt, 0 );
                FireProjectile();
            }
            break;

        case "AnimationFail":
            // Finishes the ability whatever state it is in.
            Complete();
            break;
        }
    }

    private void FireProjectile()
    {
        // Moving to state 2 first makes Tick start waiting on this shot's projectile and delay.
        State = 2;
        
        Creature attacker = Originator;
        Battle battle = Battle;
        Creature target = Target;
        WeaponType weaponType = attacker.GetWeaponType();
        DamageType damageType = attacker.GetMainDamageType();
        SecondaryDamageType secondaryDamageType = attacker.GetSecondaryDamageType();
        float power = attacker.GetAutoAttackDamage( damageType );
        // Base damage spread from the battle, scaled by TryCrit's result, so a crit changes spread
        // before it reaches the spawn call.
        float spread = Battle.DamageSpread() * attacker.TryCrit();
        Vector3 firePosition = attacker.Representation.GetPosition( BodyPoint.PROJECTILE );
        Quaternion fireOrientation = attacker.Representation.GetOrientation( BodyPoint.PROJECTILE);

        // Misses when a roll is above HIT_CHANCE; with 0.9, about 10% of shots miss. A miss still
        // spawns the projectile, but with spread 0 and no resource drops.
        bool miss = Random.value > Originator.GetStat( Stat.HIT_CHANCE );

        if ( miss )
        {
            spread = 0.0f;
        }
        else if ( Originator.IsHero() )
        {
            // Heroes drop one unit of their generated colour at the target when a roll is at or
            // above that colour's restriction stat. A restriction of 0.25 drops on about 75% of
            // hits, and colourless always drops.
            switch ( Originator.GeneratedResource )
            {
            case AbilityResource.RED:
                if ( Random.value >= Originator.GetStat( Stat.RED_RESOURCE_RESTRICTION ) )
                {
                    battle.SpawnAbilityResourceDrop( Originator.GeneratedResource, 1, Target.Position );
                }
                break;

            case AbilityResource.YELLOW:
                if ( Random.value >= Originator.GetStat( Stat.YELLOW_RESOURCE_RESTRICTION ) )
                {
                    battle.SpawnAbilityResourceDrop( Originator.GeneratedResource, 1, Target.Position );
                }
                break;

            case AbilityResource.GREEN:
                if ( Random.value >= Originator.GetStat( Stat.GREEN_RESOURCE_RESTRICTION ) )
                {
                    battle.SpawnAbilityResourceDrop( Originator.GeneratedResource, 1, Target.Position );
                }
                break;

            case AbilityResource.BLUE:
                if ( Random.value >= Originator.GetStat( Stat.BLUE_RESOURCE_RESTRICTION ) )
                {
                    battle.SpawnAbilityResourceDrop( Originator.GeneratedResource, 1, Target.Position );
                }
                break;

            case AbilityResource.PURPLE:
                if ( Random.value >= Originator.GetStat( Stat.PURPLE_RESOURCE_RESTRICTION ) )
                {
                    battle.SpawnAbilityResourceDrop( Originator.GeneratedResource, 1, Target.Position );
                }
                break;

            case AbilityResource.COLOURLESS:
                battle.SpawnAbilityResourceDrop( Originator.GeneratedResource, 1, Target.Position );
                break;
            }

            // Bonus resources are rolled on every hero hit, whether or not the colour drop
            // happened.
            Originator.GenerateBonusResources( battle );
        }
        
        // Default wait of 500 ms; the branches below raise it to 1000 for melee, bomb and chemical
        // and lower it to 200 for the laser.
        delay = 500;

        switch ( weaponType )
        {
        case WeaponType.NONE:
            Projectile = battle.SpawnMeleeAttack( attacker, target, damageType, power, 0, spread );
            delay = 1000;
            break;

        case WeaponType.BOMB:
            delay = 1000;
            Projectile = battle.SpawnBomb( attacker, firePosition, target.Position, damageType, power, spread, attacker.GetFaction(), ProjectileDatabase.Bomb, ProjectileDatabase.Explosion );
            break;

        case WeaponType.CHEMICAL:
            delay = 1000;
            Projectile = battle.SpawnChemical(attacker, firePosition, target.Position, damageType, power, spread, attacker.GetFaction() , ProjectileDatabase.Chemical );
            break;

        case WeaponType.LASER:
            delay = 200;
            Projectile = battle.SpawnLaserbeam( attacker, target, damageType, power, 0, spread, ProjectileDatabase.Laser );

            break;

        case WeaponType.THROWN:
        case WeaponType.BLOWDART:
            delay = 500;
            Projectile = battle.SpawnHomingBullet( attacker, firePosition, target, damageType, power, spread, ProjectileDatabase.Thrown );
            break;

        case WeaponType.GADGET:
            Projectile = battle.SpawnHomingBullet( attacker, firePosition, target, damageType, power, spread, ProjectileDatabase.Gadget );
            break;

        case WeaponType.HANDGUN:
        case WeaponType.RIFLE:
        case WeaponType.MEDICAL:
        case WeaponType.HUNTING_RIFLE:
            // Only the instant bullets below also carry the secondary damage type.
            Projectile = battle.SpawnInstantBullet( attacker, target, damageType, secondaryDamageType, power, 0, spread, ProjectileDatabase.InstantBullet );
            break;

        case WeaponType.SNIPER:
            Projectile = battle.SpawnInstantBullet( attacker, target, damageType, secondaryDamageType, power, 0, spread, ProjectileDatabase.SniperBullet );
            break;

        case WeaponType.SHOTGUN:
            Projectile = battle.SpawnInstantBullet( attacker, target, damageType, secondaryDamageType, power, 0, spread, ProjectileDatabase.ShotgunBullet );
            break;
        }
    }

    public override void GetRequiredAssetBundles( RequiredAssetBundles assetBundles )
    {
        // Registers projectile assets for several weapon branches at once, independent of the
        // fighter's current weapon.
        assetBundles.AddRequiredAssetBundles( ProjectileDatabase.Bomb );
        assetBundles.AddRequiredAssetBundles( ProjectileDatabase.Chemical );
        assetBundles.AddRequiredAssetBundles( ProjectileDatabase.Explosion );
        assetBundles.AddRequiredAssetBundles( ProjectileDatabase.Gadget );
        assetBundles.AddRequiredAssetBundles( ProjectileDatabase.InstantBullet );
        assetBundles.AddRequiredAssetBundles( ProjectileDatabase.Laser );
        assetBundles.AddRequiredAssetBundles( ProjectileDatabase.SniperBullet );
        assetBundles.AddRequiredAssetBundles( ProjectileDatabase.Thrown );
        assetBundles.AddRequiredAssetBundles( ProjectileDatabase.ShotgunBullet );
    }
}
