/// <summary>
/// Spawns a randomly moving drone that targets the enemies and causes constant technological damage.
/// </summary>
public class DroneAbility : SimpleBattleAbility
{
	static ProjectileTemplate DroneTemplate = ProjectileDatabase.Drone;
	static ProjectileTemplate DroneBulletTemplate = ProjectileDatabase.DroneBullet;

    public DroneAbility(string name, int cooldownInMs, int charges) : base(name, cooldownInMs, charges)
    {
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
	{
		// No context or animation state is used: the drone spawns at once, 2 units above the
		// caster, with the caster's technological attack power read at cast time. The target
		// argument is ignored.
		battle.SpawnDrone(originator.Position + UnityEngine.Vector3.up * 2, originator.GetAttackPower(DamageType.TECHNOLOGICAL), DroneTemplate, DroneBulletTemplate);
		return true;
	}

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
	{
		// Both the drone and its bullet template must be registered, since the spawned drone uses
		// both.
		assetBundles.AddRequiredAssetBundles(DroneTemplate);
		assetBundles.AddRequiredAssetBundles(DroneBulletTemplate);
	}
}
