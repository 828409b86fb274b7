/*
 * Base for strategies that act only when a hero's turn comes, through OnTurn. The per-tick Tick
 * does nothing here.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TurnBasedSimulationStrategy : SimulationStrategy
{
	protected TurnBasedSimulationStrategy ()
	{
	}

	public override void Tick (Battle battle)
	{
	}

	public abstract void OnTurn (Battle battle, BattleHero hero, List<AbilityButton> abilityButtons);
}
