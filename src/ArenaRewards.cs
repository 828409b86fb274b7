/*
 * Parses arena reward tables from server JSON and turns them into loot for a player's rank and
 * points. Rank tiers and points tiers each map an integer threshold to a reward object, and
 * JsonToLootTable converts such an object into a loot table that each query draws a fresh loot
 * list from. Rank queries find the nearest configured tier, and points queries find the highest
 * reached or next unreached threshold. GetTotalRewards combines the current rank tier with every
 * points tier reached.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class ArenaRewards
{
    public Dictionary<int, JSONClass> RankToRewards = new Dictionary<int, JSONClass>();
    public Dictionary<int, JSONClass> PointsToRewards = new Dictionary<int, JSONClass>();

    /// <summary>
    /// Rank lookups scan no further than this rank; beyond it no rank tier is found.
    /// </summary>
    private int MAX_PLAYERS_IN_ARENA = 50;

    static Dictionary<string, int> pm;


    public static ArenaRewards FromJSON(JSONClass json)
    {
        // A null payload yields null rather than an empty reward set.
        if (json == null)
        {
            return null;
        }

        ArenaRewards rewards = new ArenaRewards();

        if (json["ranks"] != null)
        {
            JSONClass ranks = json["ranks"].AsObject;
            foreach (string key in ranks.GetKeys())
            {
                // Keys must be integer strings; Int32.Parse throws FormatException otherwise.
                rewards.RankToRewards[Int32.Parse(key)] = ranks[key].AsObject;
            }
        }

        if (json["points"] != null)
        {
            JSONClass points = json["points"].AsObject;
            foreach (string key in points.GetKeys())
            {
                rewards.PointsToRewards[Int32.Parse(key)] = points[key].AsObject;
            }
        }

        return rewards;
    }

    public void GetCurrentRankRewards(int rank, out int rewardsRank, out List<LootItem> loot)
    {
        rewardsRank = 0;
        loot = new List<LootItem>();

        // Scans upward from the player's rank to the first configured tier, e.g. tiers 1, 3 and 10
        // with rank 5 give tier 10; if none is found, the rank stays 0 and the loot stays empty.
        for (int i = rank; i <= MAX_PLAYERS_IN_ARENA; i++)
        {
            JSONClass rewardsForRank;
            if (RankToRewards.TryGetValue(i, out rewardsForRank))
            {
                rewardsRank = i;
                loot = JsonToLootTable(rewardsForRank).Draw();
                break;
            }
        }
    }

    public void GetNextRankRewards(int rank, out int rewardsRank, out List<LootItem> loot)
    {
        rewardsRank = 0;
        loot = new List<LootItem>();

        // Scans downward from the rank just above the player's, e.g. tiers 1, 3 and 10 with rank 5
        // give tier 3; rank 1 finds nothing.
        for (int i = rank - 1; i >= 1; i--)
        {
            JSONClass rewardsForRank;
            if (RankToRewards.TryGetValue(i, out rewardsForRank))
            {
                rewardsRank = i;
                loot = JsonToLootTable(rewardsForRank).Draw();
                break;
            }
        }
    }

    private List<LootItem> GetTotalPointsRewards(int points)
    {
        List<LootItem> loot = new List<LootItem>();
        // Unlike GetCurrentPointsRewards this adds every tier reached: thresholds 100, 500 and
        // 1000 with 600 points add both the 100 and 500 rewards.
        foreach (KeyValuePair<int, JSONClass> keyValue in PointsToRewards)
        {
            if (keyValue.Key <= points)
            {
                loot.AddRange(JsonToLootTable(keyValue.Value).Draw());
            }
        }

        return loot;
    }

    public void GetCurrentPointsRewards(int points, out int highestMatch, out List<LootItem> loot)
    {
        // -1 marks no match, so a threshold of 0 still qualifies; thresholds 100, 500 and 1000
        // with 600 points pick 500.
        highestMatch = -1;
        foreach (KeyValuePair<int, JSONClass> keyValue in PointsToRewards)
        {
            if (keyValue.Key <= points && keyValue.Key > highestMatch)
            {
                highestMatch = keyValue.Key;
            }
        }

        if (highestMatch >= 0)
        {
            loot = JsonToLootTable(PointsToRewards[highestMatch]).Draw();
        }
        else
        {
            loot = new List<LootItem>();
        }
    }

    public void GetNextPointsRewards(int points, out int nextPoints, out List<LootItem> loot)
    {
        nextPoints = -1;

        foreach (KeyValuePair<int, JSONClass> keyValue in PointsToRewards)
        {
            if (keyValue.Key > points)
            {
                // Keeps the smallest threshold above the points, so 600 points yields 1000; -1
                // remains when every threshold is already reached.
                if (nextPoints < 0 || keyValue.Key < nextPoints)
                {
                    nextPoints = keyValue.Key;
                }
            }
        }

        if (nextPoints >= 0)
        {
            loot = JsonToLootTable(PointsToRewards[nextPoints]).Draw();
        }
        else
        {
            loot = new List<LootItem>();
        }
    }

    public List<LootItem> GetTotalRewards(int rank, int points)
    {
        List<LootItem> loot = new List<LootItem>();

        int _;
        List<LootItem> rankRewards;
        GetCurrentRankRewards(rank, out _, out rankRewards);
        loot.AddRange(rankRewards);
        // The rank part uses only the current tier, while the points part adds every tier reached.
        loot.AddRange(GetTotalPointsRewards(points));

        return loot;
    }

    public static LootTable JsonToLootTable(JSONClass json)
    {
        IndependentLootTable lootTable = new IndependentLootTable();

        if (json["ability"] != null)
        {
            // An ability reward is added by its key string.
            lootTable.Add(new AbilityLootItem(json["ability"].Value), 1f);
        }

        if (json["resource"] != null)
        {
            JSONClass resourceObjects = json["resource"].AsObject;
            foreach (string key in resourceObjects.GetKeys())
            {
                int value = resourceObjects[key].AsInt;
                switch (key)
                {
                    case "gold":
                        lootTable.Add(new ResourcesLootItem(ResourceType.GOLD, value), 1f);
                        break;
                    case "gems":
                        lootTable.Add(new ResourcesLootItem(ResourceType.GEMS, value), 1f);
                        break;
                    case "metal":
                    // All three of these names map to ORICHALCUM.
                    case "orichalcum":
                    case "scrap":
                        lootTable.Add(new ResourcesLootItem(ResourceType.ORICHALCUM, value), 1f);
                        break;
                    case "red":
                        lootTable.Add(new ResourcesLootItem(ResourceType.RED, value), 1f);
                        break;
                    case "yellow":
                        lootTable.Add(new ResourcesLootItem(ResourceType.YELLOW, value), 1f);
                        break;
                    case "green":
                        lootTable.Add(new ResourcesLootItem(ResourceType.GREEN, value), 1f);
                        break;
                    case "blue":
                        lootTable.Add(new ResourcesLootItem(ResourceType.BLUE, value), 1f);
                        break;
                    case "purple":
                        lootTable.Add(new ResourcesLootItem(ResourceType.PURPLE, value), 1f);
                        break;
                    default:
                        // Unknown resource names are logged and skipped, so the remaining rewards
                        // still load.
                        GameLogic.DebugLogError("Unknown key " + key + " in resource rewards.");
                        break;
                }
            }
        }

        return lootTable;
    }
}
