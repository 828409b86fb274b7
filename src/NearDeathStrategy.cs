using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This simulation strategy is mostly for skipping through as fast as possible.
/// 
/// It keeps track of whether one of the first heroes is dead or below a minimum
/// hitpoint fraction.
/// 
/// On every tick it activates all the buttons whose abilities are ready.
/// </summary>
public class NearDeathStrategy : SimulationStrategy {
	
	private int MEASURE_INTERVAL = 500;
	
	private float MINIMUM_HP_FRACTION = 0.3f;

	private bool IsActive;
	
	public int NextMeasureTime;

	public NearDeathStrategy() { }

	public override void Tick(Battle battle) {
		
		if (battle.Milliseconds > NextMeasureTime) {
			for (int i = 0; i < battle.Heroes.Count && i < 3; i++) {
				BattleHero hero = battle.Heroes[i];
				if (hero != null) {
					if (hero.IsDead) {
						IsActive = true;
					} else if (hero.GetHitpointFraction() < MINIMUM_HP_FRACTION) {
						IsActive = true;
					}
				}
			}
			NextMeasureTime = battle.Milliseconds + MEASURE_INTERVAL;
		}
		
		ActivateButtons(battle, battle.AbilityButtons);
	}
	

	private void ActivateButtons(Battle battle, List<AbilityButton> buttons) {
		for (int i = 0; i < buttons.Count; i++) {
			AbilityButton button = buttons[i];
			if (button == null) continue;
			BattleHero hero = button.Hero;
			SimpleBattleAbility ability = button.Ability;
			if ((hero != null && hero.IsDead) || ability == null || !AbilityTriggerCondition(ability, battle, hero)) continue;
			ability.Choose(hero, battle);
		}
	}

	private bool AbilityTriggerCondition(BattleAbility ability, Battle battle, BattleHero hero) {
		return ability.IsReady(battle);
	}

	private Vector3? TargetSelectionMethod(BattleAbility ability, Battle battle, BattleHero hero) {
		switch (ability.GetNameKey()) {
		case "MinorHeal":
		case "Repair":
		case "RiotShield":
			Creature creature = CreatureSearch.GetMostWounded(CreatureSearch.GetFriends(battle, Faction.HEROES));
			if (creature != null && creature.GetHitpointFraction() < 0.5f) {
				return creature.Position;
			} else {
				return null;
			}
		default:
			// Gets phys damage doesn't use the index
			Creature target = CreatureSearch.GetBest(CreatureSearch.GetEnemies(battle), x => x.GetAutoAttackDamage(DamageType.PHYSICAL));
			if (target != null) {
				return target.Position;
			} else {
				return null;
			}
		}
	}

	public override void Reset() {
		this.IsActive = false;
		this.NextMeasureTime = 0;
	}
	
	public override string ToString() {
		return string.Format("Near death fraction:{0}", MINIMUM_HP_FRACTION);
	}
}
