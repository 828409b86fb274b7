/*
 * Turn strategy that shuffles the ability button indices and clicks the first ready button in that
 * random order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomActionSimulationStrategy : TurnBasedSimulationStrategy
{

	public RandomActionSimulationStrategy ()
	{
	}

	public override void OnTurn (Battle battle, BattleHero hero, List<AbilityButton> abilityButtons)
	{
		// Generate a shuffled list of indices.
		int[] indices = new int[abilityButtons.Count];
		for (int i = indices.Length - 1; i >= 0; --i) {
			indices [i] = i;
		}
		// Fisher-Yates shuffle: each position swaps with a random index from 0 up to itself,
		// because Random.Range excludes its integer upper bound.
		for (int i = indices.Length - 1; i >= 1; --i) {
			int j = UnityEngine.Random.Range (0, i + 1);
			int t = indices [i];
			indices [i] = indices [j];
			indices [j] = t;
		}

		for (int i = 0; i < abilityButtons.Count; i++) {
			AbilityButton btn = abilityButtons [indices [i]];
			if (btn != null && btn.Ability != null && btn.Ability.IsReady (battle)) {
				// Passes the button's own index, not its position in the shuffled order.
				battle.OnAbilityButtonClick (indices [i]);
				return;
			}
		}
		// If no ability is ready, the turn ends with an exception.
		throw new System.Exception ("Turn not made!");
	}

	public override void Reset ()
	{
	}
}
