/**
 * Contains methods to specify a trigger condition in time.
 */
public static class AbilityTriggerConditions {

	public static bool Ready(BattleAbility ability, Battle battle, Creature originator) {
		return ability.IsReady(battle);
	}
	
}
