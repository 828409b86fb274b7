/*
 * Describes a zone as an ordered list of mission name keys resolved through MissionDatabase on
 * each access, with a map position and an icon. The virtual timer and expiry members return an
 * empty string and false here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Zone : IRequiresAssetBundles
{
	private string NameKey;
	private List<string> Missions;
	private Vector3 Position;
	private string IconName;

	public Zone(string nameKey, List<string> missions, Vector3 position, string iconName)
	{
		NameKey = nameKey;
		Missions = missions;
		Position = position;
		IconName = iconName;
	}

	public string GetName()
	{
		return TextManager.GetText(NameKey);
	}

	public string GetNameKey()
	{
		return NameKey;
	}

	public Vector3 GetPosition()
	{
		return Position;
	}

	public string GetIconName()
	{
		return IconName;
	}
	
	public Mission GetMission(int index)
	{
		// An index out of range returns null instead of throwing.
		if (index >= 0 && index < Missions.Count)
		{
			return MissionDatabase.Instance.Get(Missions[index]);
		}
		return null;
	}

	public int GetNumberOfMissions()
	{
		return Missions.Count;
	}

	public virtual string GetAvailableTimer()
	{
		return string.Empty;
	}

	public virtual bool HasExpired()
	{
		return false;
	}

	public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
	{
		// Only the icon name is requested here. Mission bundles are not added.
		requiredAssetBundles.AddAsset(IconName);
	}
}
