/*
 * Exercises the missions hub through MainMenuLogic handlers and invoked UI buttons: the difficulty
 * lists, spending and refilling energy, the first-visit conversation, and the daily event world.
 * MissionList reads the kind of each mission item from its object name, and ClickFight goes
 * through the preparation dialog to start a battle. The event test moves TestGame.Server.Now and
 * steps the engine past the refresh time, then puts the clock back in finally.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
    static MainMenuLogic Menu => MainMenuLogic.Instance;


    static string Text(string name) => UIManager.Instance.GetComponent<Text>(name).text;

    // The selected zone's fight button opens its mission list: the kind of each item (Completed, Available, Disabled).
    static string[] MissionList()
    {
        MissionsGameState.Instance.SelectedFightButton.GetComponent<Button>().onClick.Invoke();
        TestGame.RunFor(0.1f);
        // Item names lose "NewMissionListItem" and "(Clone)", leaving "Completed", "Available" or
        // "Disabled".
        return UIManager.Instance.Find("MissionsList").transform.Cast<Transform>().Select(t => t.name.Replace("NewMissionListItem", "").Replace("(Clone)", "")).ToArray();
    }

    // "Battle n" opens the preparation dialog; its fight button starts the mission with the party as it stands.
    static void ClickFight(string battle)
    {
        Menu.OnMissionsScreenObjectClick(battle);
        // Waits until the mission title is filled in before pressing fight, so the dialog is
        // ready.
        Assert.True(TestGame.RunUntil(() => Text("PreparationDialog/MissionTitle") != ""));
        UIManager.Instance.Find("PreparationDialog/FightButton").GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void HubShowsMissionsPerDifficultyAndAHigherTierStaysLockedUntilTheLowerIsCompleted()
    {
        TestGame.StartReturning();
        Assert.Equal(new[] { "Available", "Disabled", "Disabled" }, MissionList());
        Menu.OnMissionsScreenObjectClick("SetDifficulty Hard");
        // On Hard, no zone has a selected fight button until Normal progress exists.
        Assert.Null(MissionsGameState.Instance.SelectedFightButton);

        // Progress at (1, 1) completes the first Normal mission, which also unlocks the first Hard
        // mission.
        MissionManager.Instance.GetProgress("World", DifficultyTier.NORMAL).Update(1, 1);
        Menu.OnMissionsScreenObjectClick("SetDifficulty Normal");
        Assert.Equal(new[] { "Completed", "Available", "Disabled" }, MissionList());
        Menu.OnMissionsScreenObjectClick("SetDifficulty Hard");
        Assert.Equal(new[] { "Available", "Disabled", "Disabled" }, MissionList());
        Menu.OnMissionsScreenObjectClick("Info 0");
        Assert.Equal(MissionDatabase.Instance.Get("Zone1Mission1").GetName(), Text("MissionInfoName"));
    }

    [Fact]
    public void AMissionWithEnoughEnergySpendsItAndOneWithoutOpensTheRefillDialogThenStartsAfterARefill()
    {
        TestGame.StartReturning();
        int energy = EnergyManager.Instance.GetCurrentEnergy();
        ClickFight("Battle 0");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE));
        Assert.Equal(energy - 5, EnergyManager.Instance.GetCurrentEnergy());

        TestGame.StartIn(GameStateEnum.MISSIONS, true);
        // Pending web requests finish before the energy is drained.
        TestGame.RunUntil(() => !WWW.Pending);
        EnergyManager.Instance.UseEnergy(EnergyManager.Instance.GetCurrentEnergy());
        Assert.True(TestGame.RunUntil(() => EnergyManager.Instance.GetCurrentEnergy() == 0));
        ClickFight("Battle 0");
        Assert.True(TestGame.RunUntil(() => Text("RefillEnergyCost") != ""));
        // With no energy, the fight opens the refill dialog with its cost filled in, and the state
        // stays MISSIONS.
        Assert.Equal(GameStateEnum.MISSIONS, TestGame.State);

        Player.Instance.AddResources(ResourceType.GEMS, GameServer.Server.RefillCost);
        int gems = Player.Instance.GetResource(ResourceType.GEMS);
        Menu.RefillEnergy();
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE));
        // The refill spends RefillCost gems and fills energy to MaxEnergy, then the mission starts
        // and takes 5; the server's QueryEnergy answer must match.
        Assert.Equal((gems - GameServer.Server.RefillCost, GameServer.Server.MaxEnergy - 5), (Player.Instance.GetResource(ResourceType.GEMS), EnergyManager.Instance.GetCurrentEnergy()));
        Assert.Equal(GameServer.Server.MaxEnergy - 5, StartTests.Ask("QueryEnergy")["energyLeft"].GetValue<int>());
    }

    [Fact]
    public void TheHubsFirstVisitConversationShowsItsLineAndATapHidesIt()
    {
        TestGame.StartReturning();
        Assert.True(ConversationDialog.IsActive);
        var bubble = UIManager.Instance.Find("ConversationBubble").transform.Cast<Transform>().ToList();
        Assert.Equal(TextManager.GetText("MissionTutorial_Step1"), bubble[0].GetComponent<Text>().text);
        Assert.Equal("MissionTutorialImage(Clone)", bubble[1].name);

        Menu.OnConversationObjectClick("Background");
        TestGame.RunFor(2);
        // One tap on the background ends the conversation with nothing left pending, and it does
        // not come back after a restart.
        Assert.False(ConversationDialog.IsActive || ConversationManager.Instance.HasPendingConversationElements());
        TestGame.StartIn(GameStateEnum.MISSIONS, true);
        Assert.False(ConversationDialog.IsActive);
    }

    [Fact]
    public void GetEventsOpensTheDaysEventWorldAndClosesItAtTheEndOfTheDay()
    {
        TestGame.StartReturning();
        Assert.True(TestGame.RunUntil(() => MissionManager.Instance.Events.Count > 0));
        DateTime now = TestGame.Server.Now();
        // The day's event world is "DailyEvent" followed by the day-of-week number, where Sunday
        // is 0.
        Assert.Equal(new[] { "DailyEvent" + (int)now.DayOfWeek }, MissionManager.Instance.Events);
        var worlds = UIManager.Instance.Find("WorldsList").GetComponentsInChildren<WorldListItemScript>();
        // The list holds the main world and the event world; the event world shows one available
        // mission.
        Assert.Equal(2, worlds.Length);
        worlds[1].OnPointerClick(null);
        TestGame.RunFor(0.1f);
        Assert.Equal(new[] { "Available" }, MissionList());

        // Seconds from server time to EventsRefreshDate, plus 1, so the clock and the engine step
        // both land just past the refresh.
        float toMidnight = (float)(MissionManager.Instance.EventsRefreshDate.Value - GameLogic.Instance.GetTimeOnServer()).TotalSeconds + 1;
        try
        {
            TestGame.Server.Now = () => DateTime.UtcNow.AddSeconds(toMidnight);
            EngineLoop.Step(toMidnight);
            Assert.True(TestGame.RunUntil(() => MissionManager.Instance.Events.SequenceEqual(new[] { "DailyEvent" + (int)now.AddDays(1).DayOfWeek })));
            Menu.OnMissionsScreenObjectClick("Battle 0");
            // A battle in the ended event shows the EventHasEnded text; confirming it returns to
            // the main world's mission list.
            Assert.Equal(TextManager.GetText("EventHasEnded"), Text("GenericDialogDescription"));
            UIManager.Instance.Find("GenericDialogCenterConfirm").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { "Available", "Disabled", "Disabled" }, MissionList());
        }
        finally { TestGame.Server.Now = () => DateTime.UtcNow; }
    }
}
