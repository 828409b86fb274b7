using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class with a bunch of methods to select a target for an ability.
/// 
/// Each method wraps the CreatureSearch class in some way.
/// 
/// This method is supposed to be a single method so that it can be used as a
/// generic delegate.
/// </summary>
public static class TargetSelectionMethods {

	// Method to avoid allocating a new list on every search
	private static List<Creature> CreatureList = new List<Creature>();

	public static Creature Closest(BattleAbility ability, Battle battle, Creature originator) {
		CreatureList.Clear();
		return CreatureSearch.GetClosestEnemy(battle, originator, originator.Position, CreatureList);
	}

	public static Creature Random(BattleAbility ability, Battle battle, Creature originator) {
		CreatureList.Clear();
		return CreatureSearch.GetRandomEnemy(battle, originator, CreatureList);
	}

	public static Creature LeastWounded(BattleAbility ability, Battle battle, Creature originator) {
		CreatureList.Clear();
		return CreatureSearch.GetLeastWoundedEnemy(battle, originator, CreatureList);
	}

}
