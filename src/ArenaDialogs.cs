/*
 * Shows the arena rewards dialog with two tabs, one listing rewards by rank and one by points.
 * ShowAllRewards stores the reward tables, points and rank in static fields before opening the
 * rank tab. The tab loaders read those fields each time a tab is selected. Each load clears the
 * shared content holder and spawns one row per reward threshold, drawing its loot from that
 * threshold's table.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArenaDialogs
{
	private static ArenaRewards ArenaRewards;
	private static int Points;
	private static int Rank;

	public static void ShowAllRewards(ArenaRewards rewards, int points, int rank)
	{
		MainMenuLogic.Instance.OpenDialog("ArenaRewardsDialog");

		ArenaRewards = rewards;
		Points = points;
		Rank = rank;

		LoadRankTab();
	}

	public static void HideAllRewards()
	{
		LootUtility.ClearHolder(UIManager.Instance.GetComponent<Transform>("AllArenaRewardsContent"));
		MainMenuLogic.Instance.CloseDialog(UIManager.Instance.Find("ArenaRewardsDialog"));
	}

	/// <summary>
	/// Each tab has a plain and a selected object, and exactly one of each pair is active.
	/// </summary>
	private static void SetTab(ArenaRewardsTab tab)
	{
		UIManager.Instance.EnableObject("RankRewardsTab", tab != ArenaRewardsTab.RANK);
		UIManager.Instance.EnableObject("RankRewardsTabSelected", tab == ArenaRewardsTab.RANK);

		UIManager.Instance.EnableObject("PointsRewardsTab", tab != ArenaRewardsTab.POINTS);
		UIManager.Instance.EnableObject("PointsRewardsTabSelected", tab == ArenaRewardsTab.POINTS);
	}

	public static void LoadRankTab()
	{
		SetTab(ArenaRewardsTab.RANK);

		Transform allRewardsContent = UIManager.Instance.GetComponent<Transform>("AllArenaRewardsContent");

		LootUtility.ClearHolder(allRewardsContent);

		// Stays true until a row has been highlighted and is cleared at the first highlight, so
		// only one rank row turns green.
		bool highlightDone = true;
		IEnumerable<int> keys = ArenaRewards.RankToRewards.Keys.OrderBy(x => x);
		foreach(int key in keys.ToList())
		{
			GameObject newRewardObject = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/ArenaScreen/ArenaRewardRow");
			if(newRewardObject)
			{
				newRewardObject.transform.SetParent(allRewardsContent, false);
				ArenaRewardListItemScript newRewardScript = newRewardObject.GetComponent<ArenaRewardListItemScript>();
				if(newRewardScript)
				{
					string parameter;
					// Ranks are listed in ascending order, and the first key at or above the
					// player's rank is highlighted. With keys 1, 5 and 10 and rank 3, the "# 5"
					// row is marked.
					if((key >= Rank) && highlightDone)
					{
						highlightDone = false;
						parameter = string.Format("<color=#00ff00># {0}</color>", key);
					}
					else
					{
						parameter = string.Format("# {0}", key);
					}
					newRewardScript.InitObject(parameter, ArenaRewards.JsonToLootTable(ArenaRewards.RankToRewards[key]).Draw());
				}
			}
		}
	}

	public static void LoadPointsTab()
	{
		SetTab(ArenaRewardsTab.POINTS);

		Transform allRewardsContent = UIManager.Instance.GetComponent<Transform>("AllArenaRewardsContent");

		LootUtility.ClearHolder(allRewardsContent);

		IEnumerable<int> keys = ArenaRewards.PointsToRewards.Keys.OrderByDescending(x => x);
		foreach(int key in keys.ToList())
		{
			GameObject newRewardObject = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/ArenaScreen/ArenaRewardRow");
			if(newRewardObject)
			{
				newRewardObject.transform.SetParent(allRewardsContent, false);
				ArenaRewardListItemScript newRewardScript = newRewardObject.GetComponent<ArenaRewardListItemScript>();
				if(newRewardScript)
				{
					// Thresholds are listed in descending order, and every one the player's points
					// reach is highlighted. With 250 points and rows 500, 200 and 100, the 200+
					// and 100+ rows show in green.
					string parameter = string.Format((Points >= key) ? "<color=#00ff00>{0}+</color>" : "{0}+", key);
					newRewardScript.InitObject(parameter, ArenaRewards.JsonToLootTable(ArenaRewards.PointsToRewards[key]).Draw());
				}
			}
		}
	}
}
