/*
 * Turn strategy that clicks the first ready ability button in list order, and throws if none is
 * ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TurnBasedIdleSimulationStrategy : TurnBasedSimulationStrategy
{

	public TurnBasedIdleSimulationStrategy ()
	{
	}

	public override void OnTurn (Battle battle, BattleHero hero, List<AbilityButton> abilityButtons)
	{
		for (int i = 0; i < abilityButtons.Count; i++) {
			AbilityButton btn = abilityButtons [i];
			if (btn != null && btn.Ability != null && btn.Ability.IsReady (battle)) {
				// Only one ability is used per turn, since the method returns right after the
				// click.
				battle.OnAbilityButtonClick (i);
				return;
			}
		}
		throw new System.Exception ("Turn not made!");
	}

	public override void Reset ()
	{
	}
}
