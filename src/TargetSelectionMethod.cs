/// <summary>
/// Delegate picking a Creature from the ability, battle and originator.
/// </summary>
public delegate Creature TargetSelectionMethod(BattleAbility ability, Battle battle, Creature originator);
