/// <summary>
/// A simpler, immutable version of a weapon meant to be used in
/// in the battle for performance reasons.
/// </summary>
public class BattleWeapon : BattleEquipment {

	private DamageType DamageType;

	private SecondaryDamageType SecondaryDamageType;

	private WeaponType WeaponType;
	
	/// <summary>
	/// These fields are only assigned here, and the getters below give read access to them.
	/// </summary>
	public BattleWeapon(string name, Stats stats, DamageType damageType, SecondaryDamageType secondaryDamageType, WeaponType weaponType)
			: base(name, stats)
	{
		this.DamageType = damageType;
		this.SecondaryDamageType = secondaryDamageType;
		this.WeaponType = weaponType;
	}
	
	
	/// <summary>
	/// Returns null for a null weapon. Stats are the base stats extrapolated linearly by the
	/// per-level stats to the weapon's level. Attack speed, range and minimum range are then set
	/// from the weapon's own values.
	/// </summary>
	public static BattleWeapon FromWeapon(Weapon weapon) {
		if (weapon == null) {
			return null;
		}
		Stats stats = Stats.LinearExtrapolate(weapon.GetBaseStats(), weapon.GetStatsPerLevel(), weapon.GetLevel())
				.Set(Stat.ATTACK_SPEED, weapon.GetAttackSpeed())
				.Set(Stat.RANGE, weapon.GetRange())
				.Set(Stat.MINIMUM_RANGE, weapon.GetMinimumRange());
		return new BattleWeapon(weapon.GetName(), stats, weapon.GetDamageType(), weapon.GetSecondaryDamageType(), weapon.GetWeaponType());
	}

	public DamageType GetDamageType() {
		return DamageType;
	}

	public SecondaryDamageType GetSecondaryDamageType() {
		return SecondaryDamageType;
	}

	public WeaponType GetWeaponType() {
		return WeaponType;
	}
}
