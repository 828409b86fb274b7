/*
 * Describes one enemy to spawn: its time on the wave clock, enemy type, level, location and an
 * optional ability resource distribution.
 */
using System;
using UnityEngine;

public class WaveElement : IRequiresAssetBundles
{
	public int SpawnTime;
	public string Type;
	public int Level;
	public ISpawnLocation SpawnLocation;

    public IAbilityResourceDistribution ResourceDistribution;
	public WaveElement (int spawnTime, string type, int level, ISpawnLocation spawnLocation, IAbilityResourceDistribution resourceDistribution = null)
	{
		this.SpawnTime = spawnTime;
		this.Type = type;
		this.Level = level;
		this.SpawnLocation = spawnLocation;

        this.ResourceDistribution = resourceDistribution;
	}

	public int GetCreaturesLeft ()
	{
		// Each element stands for one creature, so wave creature counts equal element counts.
		return 1;
	}

	public void GetRequiredAssetBundles (RequiredAssetBundles requiredAssetBundles)
	{
		// Asset bundles come from the enemy template looked up by type name, not from this element
		// itself.
		EnemyTemplate last = EnemyDatabase.Instance.Get (Type);
		requiredAssetBundles.AddRequiredAssetBundles (last);
	}
}
