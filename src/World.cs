/*
 * Describes a world as an ordered list of zone name keys plus background and icon sprite names.
 * Zones are looked up in ZoneDatabase on each GetZone call, and GetNumberOfZones tells
 * MissionManager where the last zone is.
 */
using System.Collections.Generic;
using UnityEngine;

public class World : IRequiresAssetBundles
{
	private List<string> Zones;
	private string NameKey;
	private string BackgroundSpriteSheet;
	private string BackgroundSprite;
	private string IconSprite;
	private string IconSpriteSheet;

	public World(string nameKey, List<string> zones, string backgroundSpriteSheet, string backgroundSprite, string iconSpriteSheet, string iconSprite)
	{
		NameKey = nameKey;
		Zones = zones;
		BackgroundSpriteSheet = backgroundSpriteSheet;
		BackgroundSprite = backgroundSprite;
		IconSpriteSheet = iconSpriteSheet;
		IconSprite = iconSprite;
	}

	public string GetName()
	{
		return TextManager.GetText(NameKey);
	}

	public string GetNameKey()
	{
		return NameKey;
	}

	public int GetNumberOfZones()
	{
		return Zones.Count;
	}

	public Zone GetZone(int index)
	{
		// An index out of range returns null instead of throwing.
		if (index >= 0 && index < Zones.Count)
		{
			return ZoneDatabase.Instance.Get(Zones[index]);
		}
		return null;
	}

	public Sprite GetBackgroundSprite()
	{
		return ResourceManager.Instance.LoadSprite(BackgroundSpriteSheet, BackgroundSprite);
	}

	public Sprite GetIconSprite()
	{
		return ResourceManager.Instance.LoadSprite(IconSpriteSheet, IconSprite);
	}

	/// <summary>
	/// Requests both sprite pairs and every zone's own bundles.
	/// </summary>
	public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
	{
		requiredAssetBundles.AddAsset(BackgroundSprite);
		requiredAssetBundles.AddAsset(BackgroundSpriteSheet);
		for (int i = 0; i < Zones.Count; i++)
		{
			requiredAssetBundles.AddRequiredAssetBundles(GetZone(i));
		}
		requiredAssetBundles.AddAsset(IconSprite);
		requiredAssetBundles.AddAsset(IconSpriteSheet);
	}

	/// <summary>
	/// Virtual. A base world is never an event world.
	/// </summary>
	public virtual bool IsEventWorld()
	{
		return false;
	}
}
