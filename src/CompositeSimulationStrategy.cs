using UnityEngine;

/// <summary>
/// Strategy that determines when a given ability will be used and for what target to use based on
/// the delegate functions passed to it.
/// 
/// This strategy will try to use as many abilities as possible at all times.
/// </summary>
public class CompositeSimulationStrategy : SimulationStrategy {

	private TargetSelectionMethod TargetSelectionMethod;

	private AbilityTriggerCondition AbilityTriggerCondition;
	
	public CompositeSimulationStrategy(TargetSelectionMethod targetSelectionMethod, AbilityTriggerCondition triggerCondition) {
		this.TargetSelectionMethod = targetSelectionMethod;
		this.AbilityTriggerCondition = triggerCondition;
	}
	
	public override void Tick(Battle battle) {
		for (int i = 0; i < battle.AbilityButtons.Count; i++) {
			AbilityButton button = battle.AbilityButtons[i];
			if (button == null) continue;
			BattleHero hero = button.Hero;
			SimpleBattleAbility ability = button.Ability;
			if (hero == null || hero.IsDead || ability == null || !AbilityTriggerCondition(ability, battle, hero)) continue;
			Creature target = TargetSelectionMethod(ability, battle, hero);	
			
			battle.SetGlobalAttackTarget(target);
			ability.Choose(hero, battle);
		}
	}
	
	public override void Reset() { }

}
