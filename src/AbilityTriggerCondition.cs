/// <summary>
/// Decides whether a battle ability triggers for an originator in a battle.
/// </summary>
public delegate bool AbilityTriggerCondition(BattleAbility ability, Battle battle, Creature originator);
