/*
 * Checks start-up, saving, energy, asset loading, analytics and push registration through
 * TestGame, which runs the game on stepped frames against the in-process test server. Ask posts a
 * request as the current player in the form field and JSON shape the client itself sends, so tests
 * can compare the server's saved game and energy with the client's state. One test reads the
 * server's private Players table by reflection. Another clears a static registration list before
 * starting, and the regeneration test steps EngineLoop directly to pass a refresh period quickly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    /// <summary>
    /// One HttpClient is shared by every Ask call.
    /// </summary>
    static readonly HttpClient Http = new HttpClient();

    // The player's own request to the server stand-in, as ServerCommunication sends it.
    internal static JsonNode Ask(string type)
    {
        // The id comes from PlayerPrefs, so Ask speaks for whichever player the last start set up;
        // s1 is an empty object on every call.
        var json = new JsonObject { ["id"] = PlayerPrefs.GetString("ID"), ["v"] = GameLogic.VERSION, ["g"] = "SciFiRPG", ["t"] = type, ["s1"] = new JsonObject() };
        var form = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("json", json.ToJsonString()) });
        // Blocks on Result until the reply arrives, then parses its body.
        return JsonNode.Parse(Http.PostAsync(TestGame.Server.Address, form).Result.Content.ReadAsStringAsync().Result);
    }

    static string Text(string name) => UIManager.Instance.Find(name).GetComponent<Text>().text;

    [Fact]
    public void FirstStartLandsInTheTutorialBattleWithTheStarterParty()
    {
        // A new player lands in BATTLE on the Tutorial mission with Agent in the party.
        TestGame.StartIn(GameStateEnum.BATTLE);
        Assert.Contains(Player.Instance.GetCurrentParty(), h => h != null && h.GetNameKey() == "Agent");
        Assert.Equal("Tutorial", MissionManager.Instance.CurrentMission.GetNameKey());
    }

    [Fact]
    public void ReturningPlayerStartsInMissions()
    {
        TestGame.StartReturning();
        // StartReturning leaves World mission 0, 0 on NORMAL recorded as completed.
        Assert.True(MissionManager.Instance.HasCompletedMission("World", 0, 0, DifficultyTier.NORMAL));
        Assert.Contains(Player.Instance.GetCurrentParty(), h => h != null && h.GetNameKey() == "Agent");
    }

    [Fact]
    public void ChangesAreSavedAndRestoredByTheNextStartAndOnQuit()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        GameLogic.Instance.StuffDoneFlags.SetFlag(StuffDoneFlags.UPGRADE_TUTORIAL, "done");
        Player.Instance.AddResources(ResourceType.GOLD, 1234);
        // Two seconds of frames let the save reach the server; the restart with keepPlayer reuses
        // the same PlayerPrefs file and player id.
        TestGame.RunFor(2);
        TestGame.Start(keepPlayer: true);
        Assert.True(TestGame.RunUntil(() => GameLogic.Instance && GameLogic.Instance.CanSaveGame));
        Assert.Equal(1234, Player.Instance.GetResource(ResourceType.GOLD));
        Assert.Equal("done", GameLogic.Instance.StuffDoneFlags.GetFlag(StuffDoneFlags.UPGRADE_TUTORIAL));
        // The server's stored save must equal the client's current state, compared as JSON trees.
        Assert.True(JsonNode.DeepEquals(Ask("LoadGame"), JsonNode.Parse(GameLogic.Instance.SaveToJSON().ToJSON(0))));

        Player.Instance.AddResources(ResourceType.GOLD, 1);
        // Quitting sends the extra gold; the loop waits at most 200 × 10 ms for pending requests,
        // and then the server must hold 1234 + 1 = 1235.
        EngineLoop.Quit();
        for (int i = 0; i < 200 && WWW.Pending; i++) Thread.Sleep(10);
        Assert.Equal(1235, Ask("LoadGame")["player"]["resources"]["GOLD"].GetValue<int>());
    }

    [Fact]
    public void EnergyIsSpentAndRefilledForGems()
    {
        TestGame.StartReturning();
        var energy = EnergyManager.Instance;
        TestGame.RunFor(1);
        Assert.Equal(GameServer.Server.MaxEnergy + "", Text("EnergyHolder/Energy"));
        Assert.Equal(GameServer.Server.MaxTokens + "", Text("TokensHolder/Tokens"));
        // Spends all energy, so the mission below needs a refill.
        energy.UseEnergy(energy.GetCurrentEnergy());
        TestGame.RunFor(1);
        Assert.Equal("0", Text("EnergyHolder/Energy"));

        // Granting exactly RefillCost gems makes the refill affordable and leaves 0 gems after it.
        Player.Instance.AddResources(ResourceType.GEMS, energy.RefillCost);
        // Starting without energy opens the refill dialog, whose confirm button is interactable
        // here.
        MissionManager.Instance.StartMission(WorldDatabase.Instance.Get("World"), 1, 0, DifficultyTier.NORMAL);
        Assert.True(UIManager.Instance.Find("RefillEnergyDialog/ConfirmButton").GetComponent<Button>().interactable);
        MainMenuLogic.Instance.RefillEnergy();
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE));
        Assert.Equal(0, Player.Instance.GetResource(ResourceType.GEMS));
        // The mission cost comes off a full bar, and the server's QueryEnergy must agree with the
        // client.
        int left = GameServer.Server.MaxEnergy - MissionManager.Instance.GetCurrentCost();
        Assert.Equal(left, energy.GetCurrentEnergy());
        Assert.Equal(left, Ask("QueryEnergy")["energyLeft"].GetValue<int>());
    }

    [Fact]
    public void EnergyRegeneratesAndARefillIsRefusedWhenGemsAreShort()
    {
        TestGame.StartReturning();
        var energy = EnergyManager.Instance;
        TestGame.RunFor(1);
        Assert.Equal((GameServer.Server.MaxEnergy + "", GameServer.Server.MaxTokens + ""), (Text("EnergyHolder/Energy"), Text("TokensHolder/Tokens")));
        energy.UseEnergy(energy.GetCurrentEnergy());
        // After EnergyRefresh - 10 seconds the bar still reads 0; 20 more seconds pass one refresh
        // period and add exactly one point.
        EngineLoop.RunFor(GameServer.Server.EnergyRefresh - 10, 1f);
        Assert.Equal("0", Text("EnergyHolder/Energy"));
        EngineLoop.RunFor(20, 1f);
        Assert.Equal("1", Text("EnergyHolder/Energy"));

        MissionManager.Instance.StartMission(WorldDatabase.Instance.Get("World"), 1, 0, DifficultyTier.NORMAL);
        // With no gems, confirm is not interactable, and calling RefillEnergy anyway leaves the
        // game in MISSIONS with energy still 1.
        Assert.False(UIManager.Instance.Find("RefillEnergyDialog/ConfirmButton").GetComponent<Button>().interactable);
        MainMenuLogic.Instance.RefillEnergy();
        TestGame.RunFor(1);
        Assert.Equal(GameStateEnum.MISSIONS, TestGame.State);
        Assert.Equal(1, energy.GetCurrentEnergy());
    }

    [Fact]
    public void EnteringAStateWithMissingBundlesGoesThroughLoadingAssets()
    {
        TestGame.StartReturning();
        MissionManager.Instance.StartMission(WorldDatabase.Instance.Get("World"), 1, 0, DifficultyTier.NORMAL);
        var needed = new RequiredAssetBundles();
        // Collects the bundle names BATTLE requires; they are missing right after the mission
        // starts, so the game passes through LOADING_ASSETS, after which all are present.
        needed.AddRequiredAssetBundles(GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.BATTLE));
        string error;
        Assert.False(AssetBundleManager.HasAllAssetBundles(needed.GetAssetBundleNames(), out error));
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.LOADING_ASSETS));
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE));
        Assert.True(AssetBundleManager.HasAllAssetBundles(needed.GetAssetBundleNames(), out error));
    }

    [Fact]
    public void AnalyticsEventsReachTheServerAndGoogle()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        // The server's private Players table keyed by player id; Events locks it and copies the
        // player's Analytics list, so the test reads a snapshot.
        var players = (IDictionary)typeof(GameServer.Server).GetField("Players", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TestGame.Server);
        List<string> Events()
        {
            lock (players)
            {
                var p = players[PlayerPrefs.GetString("ID")];
                return ((List<string>)p.GetType().GetField("Analytics").GetValue(p)).ToList();
            }
        }
        // Waits for a Mission/Start/ event, then checks for an AB/init/ event and a matching
        // Mission Start in the googleAnalytics object's events.
        Assert.True(TestGame.RunUntil(() => Events().Any(e => e.StartsWith("Mission/Start/"))));
        Assert.Contains("AB/init/", Events());
        Assert.Contains(Analytics.Instance.googleAnalytics.Events, e => e.Category == "Mission" && e.Action == "Start");
    }

    [Fact]
    public void StartRegistersForPushNotifications()
    {
        // Registrations is static and keeps entries across starts, so it is cleared first; one
        // start must register exactly once, with GOOGLE_NOTIFICATIONS_APP_ID.
        NotificationHandler.Registrations.Clear();
        TestGame.StartIn(GameStateEnum.BATTLE);
        Assert.Equal(new[] { GameLogic.GOOGLE_NOTIFICATIONS_APP_ID }, NotificationHandler.Registrations);
    }
}
