using System.Collections.Generic;
using UnityEngine;

public abstract class TurnBasedSimulationStrategy : SimulationStrategy
{
	protected TurnBasedSimulationStrategy ()
	{
	}

	public abstract void OnTurn (Battle battle, BattleHero hero, List<AbilityButton> abilityButtons);
}
