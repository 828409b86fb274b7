/*
 * Runs waves one after another: each tick drives only the current wave, and when that wave reports
 * victory the index moves to the next. The whole is won once the index passes the last wave, and
 * the creatures-left count covers the current and later waves.
 */
using System;
using System.Collections.Generic;

public class MultiWave : Wave
{
	private List<Wave> Waves;

	/// <summary>
	/// Index of the running wave. When it equals the wave count, every wave is cleared.
	/// </summary>
	private int CurrentWaveIndex;

	public MultiWave ()
	{
		Waves = new List<Wave> ();
	}

	public MultiWave AddWave(Wave wave)
	{
		Waves.Add (wave);
		return this;
	}

	public MultiWave AddWaves(params Wave[] waves)
	{
		Waves.AddRange (waves);
		return this;
	}

    public override void Tick(Battle battle, int milliseconds)
    {
        if (CurrentWaveIndex < Waves.Count)
        {
            Waves[CurrentWaveIndex].Tick(battle, milliseconds);
            // The outcome is read after the tick, so a wave cleared on this tick advances in the
            // same call. A defeat leaves the index unchanged.
            BattleOutcome outcome = Waves[CurrentWaveIndex].GetOutcome(battle);
            if (outcome == BattleOutcome.VICTORY)
            {
                // Analytics go out only for non-simulated battles, carrying the zero-based index
                // of the cleared wave.
                if (!battle.IsSimulating)
                {
                    //Send Analytics
                    Analytics.Instance.GenericSendEvent("Battle", "WaveClear", MissionManager.Instance.CurrentMission.GetAnalyticsName(MissionManager.Instance.CurrentDifficulty), CurrentWaveIndex, true);
                }
                CurrentWaveIndex += 1;
            }
        }
        else
        {
            //Victory
        }
    }

	public override bool IsWon (Battle battle)
	{
		// With no waves added, this is true from the start.
		return CurrentWaveIndex >= Waves.Count;
	}

	public override int GetCreaturesLeft ()
	{
		int amount = 0;
		// Cleared waves are skipped. For example, at index 1 of three waves, only waves 1 and 2
		// are summed.
		for (int i = CurrentWaveIndex; i < Waves.Count; i++) {
			amount += Waves [i].GetCreaturesLeft ();
		}

		return amount;
	}

	public override void GetRequiredAssetBundles (RequiredAssetBundles requiredAssetBundles)
	{
		for(int i = 0; i < Waves.Count; i ++)
		{
			requiredAssetBundles.AddRequiredAssetBundles(Waves[i]);
		}
	}
}
