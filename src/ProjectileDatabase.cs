/// <summary>
/// Holds a fixed set of named projectile templates as static fields, each built once before first
/// use and shared by every reader. Each template gets a prefab resource path and, for most, a sound
/// asset path as its second argument. AirstrikeBomb instead passes null second and a sound path
/// third, and TntChain and Airstrike use the parameterless constructor. Several entries share the
/// same prefab and sound, so they differ only in which field a caller reads. The fields are public
/// and not readonly, so an assignment anywhere changes the template for every later reader.
/// </summary>
class ProjectileDatabase
{
    // Bullets
    public static ProjectileTemplate InstantBullet          = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/NormalAttack",      @"assets://sounds-weapons/gun_pistol_shot_07");
    public static ProjectileTemplate HomingBullet           = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/HomingBullet",      @"assets://sounds-weapons/gun_machinegun_shot_04");
    public static ProjectileTemplate ShotgunBullet          = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/NormalAttack",      @"assets://sounds-weapons/gun_rifle_shot_05");
    public static ProjectileTemplate RainingBullet          = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/HomingBullet",      @"assets://sounds-weapons/gun_machinegun_shot_04");
    public static ProjectileTemplate SentryBullet           = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/NormalAttack",      @"assets://sounds-weapons/gun_machinegun_shot_04");
    public static ProjectileTemplate SniperBullet           = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/NormalAttack",      @"assets://sounds-weapons/gun_rifle_shot_06");
    public static ProjectileTemplate AimedShot              = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/HomingBullet",      @"assets://sounds-weapons/gun_rifle_shot_08");
    public static ProjectileTemplate DroneBullet            = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/HomingBullet",      @"assets://sounds-weapons/gun_machinegun_shot_04");
    public static ProjectileTemplate MartyrsBolt            = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/NormalAttack");
    public static ProjectileTemplate PowersurgeSpark        = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/HomingBullet",      @"assets://sounds-weapons/gun_machinegun_shot_04");
    public static ProjectileTemplate ReflectionBolt         = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/NormalAttack");
    
    public static ProjectileTemplate TinyMissile            = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/TinyMissile",       @"assets://sounds-weapons/missile_launch_09");

    public static ProjectileTemplate Cannonball             = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Cannonball");

    public static ProjectileTemplate Thrown                 = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/HomingBullet",      @"assets://sounds-weapons/gun_machinegun_shot_04");
    public static ProjectileTemplate Gadget                 = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/HomingBullet",      @"assets://sounds-weapons/gun_machinegun_shot_04");

    public static ProjectileTemplate SmokeScreen            = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/SmokeScreen");

    public static ProjectileTemplate Explosion              = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Explosion",         @"assets://sounds-explosions/explosion_26");
    public static ProjectileTemplate Bomb                   = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Bomb");
    public static ProjectileTemplate SmallDynamiteStick     = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Bomb");
    public static ProjectileTemplate TntChain               = new ProjectileTemplate();
    public static ProjectileTemplate TntChainTnt            = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Bomb");
    public static ProjectileTemplate AirstrikeBomb          = new ProjectileTemplate(@"Prefabs/Battle/Abilities/MissileDrop",           null, @"assets://sounds-explosions/explosion_15");
    public static ProjectileTemplate Airstrike              = new ProjectileTemplate();

    public static ProjectileTemplate CorrosiveAcid          = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/CorrosiveAcid");
    public static ProjectileTemplate Laser                  = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Laser",             @"assets://sounds-weapons/laser_shot_17");
    public static ProjectileTemplate ChargedShot            = new ProjectileTemplate(@"Prefabs/Battle/Abilities/ChargedShot",           @"assets://sounds-weapons/laser_shot_20");
    public static ProjectileTemplate OverloadBeam           = new ProjectileTemplate(@"Prefabs/Battle/Abilities/OverloadBeam",          @"assets://sounds-weapons/laser_shot_09");
    public static ProjectileTemplate Drone                  = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Drone");
    public static ProjectileTemplate Powersurge             = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Powersurge");
    public static ProjectileTemplate RainOfBullets          = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/RainOfBullets");
    public static ProjectileTemplate Sentry                 = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Sentry");

    public static ProjectileTemplate Chemical               = new ProjectileTemplate(@"Prefabs/Battle/BattleObjects/Chemical");
}
