/*
 * Spawns timed wave elements as the wave clock passes each spawn time. It reports victory once
 * every element has been processed and no wave-counted creature is alive. The clock advances only
 * while the battle's bar time runs. Elements are expected in ascending spawn time, because
 * scanning stops at the first element not yet due.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SingleWave : Wave
{
	private int ElementIndex;
	/// <summary>
	/// Wave clock in milliseconds, summed from ticks only while bar time runs.
	/// </summary>
	private int Ticks = 0;

	private List<WaveElement> WaveElements = new List<WaveElement>();

	private List<Creature> Creatures = new List<Creature> ();

	public SingleWave ()
	{
        
	}

	public SingleWave Add(params WaveElement[] waveElements)
	{
		WaveElements.AddRange (waveElements);
		return this;
	}

    public override void Tick(Battle battle, int milliseconds)
    {
		if (battle.IsBarTimeRunning ()) {
			Ticks += milliseconds;
		}
        bool searchDone = false;
        // Spawns every due element in one call. For example, with spawn times 0, 0 and 500 and a
        // clock of 100, the first two spawn and the loop stops at the third.
        while (!searchDone)
        {
            //If there is no more elements
            if (ElementIndex >= WaveElements.Count)
            {

                //We can quit the search
                searchDone = true;
            }
            //If the spawn time of the current element has been reached
            else if (WaveElements[ElementIndex].SpawnTime <= Ticks)
            {
                //Spawn Enemy and store  that as a Creature
                Creature enemy = battle.SpawnEnemy(WaveElements[ElementIndex]);
                //Inc index
                if (enemy != null)
                {
                    // These flags tie the creature to waves, and AnyEnemiesAlive counts creatures
                    // by CountsForWave.
                    enemy.SpawnedByWave = true;
                    enemy.CountsForWave = true;
                    Creatures.Add(enemy);
                    battle.OnCreatureSpawnedByWave();
                }
                // The index advances even when spawning returns null, so a failed spawn is
                // skipped, not retried.
                ElementIndex++;
            }
            else
            {
                //All wave elemnts in the current timeframe spawned
                searchDone = true;
            }
        }   
    }

	public override bool IsWon (Battle battle)
	{
		// Both conditions are needed, because a gap between spawn times can leave no living
		// enemies while elements remain.
		return ElementIndex >= WaveElements.Count && !AnyEnemiesAlive (battle);
	}

	private bool AnyEnemiesAlive (Battle battle)
	{
		List<Creature> creatures = battle.Creatures;
		for (int i = 0; i < creatures.Count; i++) {
			// Scans every creature in the battle, so any living creature flagged CountsForWave
			// counts, not only those this wave spawned.
			if (creatures [i] != null && !creatures [i].IsDead && creatures[i].CountsForWave) {
				return true;
			}
		}
		return false;
	}

	public override int GetCreaturesLeft ()
	{
		int amount = 0;
		// Counts one per element not yet spawned, not creatures still alive.
		for (int i = ElementIndex; i < WaveElements.Count; i++) {
			amount += WaveElements [i].GetCreaturesLeft ();
		}

		return amount;
	}

	public override void GetRequiredAssetBundles (RequiredAssetBundles requiredAssetBundles)
	{
		for(int i = 0; i < WaveElements.Count; i ++)
		{
			requiredAssetBundles.AddRequiredAssetBundles(WaveElements[i]);
		}
	}
}
