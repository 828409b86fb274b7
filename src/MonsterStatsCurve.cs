/*
 * Derives monster stats for a level from a fixed reference hero curve. The monster survives
 * AttacksToSurvive hero attacks and takes RequiredHitsOnHero hits to kill that hero. HP is the
 * hero's ATTACK times AttacksToSurvive. Attack is the hero's HITPOINTS divided by the damage
 * reduction at the hero's DEFENSE, then by RequiredHitsOnHero. Science scales attack, and speed
 * scales a base of 1000. Optional FixedStats overwrite computed entries last.
 */
using System;
public class MonsterStatsCurve : IStatsCurve {
	float AttacksToSurvive;
	float RequiredHitsOnHero;
	float ScienceMultiplier;
	float AttackSpeed;
	Stats FixedStats;

	public MonsterStatsCurve(float attacksToSurvive, float requiredHitsOnHero, float attackSpeed = 1f, float scienceMultiplier = 1f) {
		// Must be positive because it divides the hero's effective HP.
		if (requiredHitsOnHero <= 0f) {
			throw new ArgumentOutOfRangeException("RequiredHitsOnHero must be >0");
		}
		AttacksToSurvive = attacksToSurvive;
		RequiredHitsOnHero = requiredHitsOnHero;
		AttackSpeed = attackSpeed;
		ScienceMultiplier = scienceMultiplier;
	}

	/// <summary>
	/// Static reference hero shared by every instance. Its values feed all monster formulas in this
	/// class.
	/// </summary>
	static IStatsCurve heroCurve = new LinearStatsCurve (
			new Stats().Set(Stat.HITPOINTS, 366.6f)	.Set(Stat.ATTACK, 27f )	.Set(Stat.SCIENCE, 20.1f).Set(Stat.DEFENSE, 23.13f ).Set(Stat.RESISTANCE, 17.63f).Set(Stat.EVASION, 0f).Set(Stat.SPEED, 1000),
			new Stats().Set(Stat.HITPOINTS, 61.1f) .Set(Stat.ATTACK, 6.38f).Set(Stat.SCIENCE, 4.75f ).Set(Stat.DEFENSE, 6.74f ).Set(Stat.RESISTANCE, 5.14f ).Set(Stat.EVASION, 0f).Set(Stat.SPEED, 0));

	public MonsterStatsCurve SetFixedStats(Stats fixedStats) {
		FixedStats = fixedStats;
		return this;
	}

	/// <summary>
	/// Gives the same values as GetStatsAtLevel, with the effective-HP step written inline.
	/// </summary>
	public Stats OldGetStatsAtLevel(int level) {
		Stats heroStats = heroCurve.GetStatsAtLevel(level);
		float monsterHP = heroStats.Get(Stat.ATTACK)  * AttacksToSurvive;
		float heroDamageReduction = Creature.GetDamageReductionAtDefense(heroStats.Get(Stat.DEFENSE));
		float monsterAttack =  heroStats.Get(Stat.HITPOINTS) / heroDamageReduction / RequiredHitsOnHero;
		float monsterScience = monsterAttack * ScienceMultiplier;
		float monsterSpeed = 1000f * AttackSpeed;
		Stats monsterStats = new Stats()
			.Set(Stat.HITPOINTS, monsterHP)
			.Set(Stat.ATTACK, monsterAttack)
			.Set(Stat.SPEED, monsterSpeed)
			.Set(Stat.SCIENCE, monsterScience)
			.Set(Stat.HIT_CHANCE, 1f);
		if (FixedStats != null) {
			return monsterStats.Replace(FixedStats);
		} else {
			return monsterStats;
		}
	}

	public Stats GetStatsAtLevel(int level) {
		Stats heroStats = heroCurve.GetStatsAtLevel(level);
		// Example: at level 2 the hero's ATTACK is 27 + 6.38 = 33.38, so AttacksToSurvive 4 gives
		// HP 133.52.
		float monsterHP = heroStats.Get(Stat.ATTACK) * AttacksToSurvive;
		float heroDamageReduction = Creature.GetDamageReductionAtDefense(heroStats.Get(Stat.DEFENSE));
		float heroEffectiveHP = heroStats.Get(Stat.HITPOINTS) / heroDamageReduction;
		float monsterAttack = heroEffectiveHP / RequiredHitsOnHero;
		float monsterScience = monsterAttack * ScienceMultiplier;
		// AttackSpeed 2 gives SPEED 2000.
		float monsterSpeed = 1000f * AttackSpeed;
		Stats monsterStats = new Stats()
			.Set(Stat.HITPOINTS, monsterHP)
			.Set(Stat.ATTACK, monsterAttack)
			.Set(Stat.SPEED, monsterSpeed)
			.Set(Stat.SCIENCE, monsterScience)
			.Set(Stat.HIT_CHANCE, 1f);
		if (FixedStats != null) {
			// Replace changes monsterStats in place. Stats set in FixedStats win, and computed
			// stats it lacks are kept.
			return monsterStats.Replace(FixedStats);
		} else {
			return monsterStats;
		}
	}
}
