/*
 * Drives whole battles through TestGame, either starting straight in BATTLE or through
 * StartReturning and StartMission, then stepping frames until a condition holds. Fight and Win
 * wrap that stepping in asserts, so a battle that never reaches its condition fails the test
 * instead of passing silently. Results are read from the game's singletons (Player,
 * MissionManager, EnergyManager, BattleLogic), and dialogs are driven by calling their click
 * handlers directly. Several tests restart with keepPlayer afterwards, so their checks cover what
 * was saved and not only what is held in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// TestGame.Fight reports whether the condition came true; a false result fails with the
    /// message below.
    /// </summary>
    static void Fight(Func<bool> until) => Assert.True(TestGame.Fight(until), "battle did not end");

    /// <summary>
    /// UI objects are looked up by path below a root, such as "BattleWonDialog/ToWorldMapButton".
    /// </summary>
    static GameObject Find(string name) => UIManager.Instance.Find(name);

    // Fights on to the victory dialog, whose exit button comes on once the XP bars have run.
    static void Win(int zone, int mission, DifficultyTier tier = DifficultyTier.NORMAL, Action eachFrame = null)
    {
        // The check runs every frame, calling eachFrame first so a caller can sample the UI on the
        // same frames; the win counts once the mission is recorded as completed in "World" at the
        // given tier.
        Fight(() => { eachFrame?.Invoke(); return MissionManager.Instance.HasCompletedMission("World", zone, mission, tier); });
        // Win returns only after the exit button is interactable, so callers can click
        // ToWorldMapButtonClick right after it.
        Assert.True(TestGame.RunUntil(() => Find("BattleWonDialog/ToWorldMapButton").GetComponent<Button>().interactable, 30));
    }

    /// <summary>
    /// First throws if no party member has the "Agent" name key, which fails the test.
    /// </summary>
    static Hero Agent => Player.Instance.GetCurrentParty().First(h => h.GetNameKey() == "Agent");

    [Fact]
    public void NewPlayerWinsTheTutorialBattle()
    {
        // With a new player, starting in BATTLE lands in the Tutorial mission, as the next line
        // checks.
        TestGame.StartIn(GameStateEnum.BATTLE);
        Assert.Equal("Tutorial", MissionManager.Instance.CurrentMission.GetNameKey());
        int gold = Player.Instance.GetResource(ResourceType.GOLD);
        var lines = new List<string>(); // the conversation lines, as the bubble shows them
        void Read()
        {
            // Reads every child Text of the bubble, skipping empty text and text equal to the last
            // recorded line, so a line shown over many frames is recorded once.
            foreach (Transform line in Find("ConversationBubble").transform)
                if (line.GetComponent<Text>().text is string text && text != "" && (lines.Count == 0 || lines[^1] != text)) lines.Add(text);
        }
        Fight(() => { Read(); return !BattleLogic.Instance.AbilityButtons[4].activeSelf; }); // the hero's turn shows no Defend in the tutorial
        Assert.False(BattleLogic.Instance.PauseButton.activeSelf);

        Win(0, 0, eachFrame: Read);
        // The list holds the lines gathered on both the first phase's frames and Win's frames, in
        // the order they appeared.
        Assert.Equal(new[] { "TutorialStep1", "TutorialStep5", "TutorialStep7" }, lines);
        Assert.Equal(2, Agent.GetLevel()); // the tutorial's 1000 XP
        // Gold is checked with >= because the gain may be more than 500.
        Assert.True(Player.Instance.GetResource(ResourceType.GOLD) >= gold + 500);
        BattleLogic.Instance.ToWorldMapButtonClick(Find("BattleWonDialog"));
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.MISSIONS, 5));
    }

    [Fact]
    public void MissionBattleWonGrantsLootXpAndProgressAndSavesThem()
    {
        TestGame.StartReturning();
        var world = WorldDatabase.Instance.Get("World");
        int gold = Player.Instance.GetResource(ResourceType.GOLD), xp = Agent.GetXP(), energy = EnergyManager.Instance.GetCurrentEnergy();
        MissionManager.Instance.StartMission(world, 1, 0, DifficultyTier.NORMAL);
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE, 10));
        // Starting mission (1, 0) at NORMAL costs exactly 5 energy, checked once the BATTLE state
        // is reached.
        Assert.Equal(energy - 5, EnergyManager.Instance.GetCurrentEnergy());

        Win(1, 0);
        // From here, gold holds the gain from this battle, not the total.
        gold = Player.Instance.GetResource(ResourceType.GOLD) - gold;
        Assert.True(gold >= 500, "first-clear and repeatable gold: " + gold);
        // XP counts as granted if the value changed or the Agent's level went above 2.
        Assert.True(Agent.GetXP() != xp || Agent.GetLevel() > 2);
        // Snapshot taken after the win but before leaving the dialog; after the keepPlayer restart
        // it must reload unchanged.
        var saved = (gold: Player.Instance.GetResource(ResourceType.GOLD), xp: Agent.GetXP(), level: Agent.GetLevel());
        BattleLogic.Instance.ToWorldMapButtonClick(Find("BattleWonDialog"));
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.MISSIONS, 5));
        TestGame.RunFor(3);

        TestGame.StartIn(GameStateEnum.MISSIONS, keepPlayer: true);
        Assert.True(MissionManager.Instance.HasCompletedMission("World", 1, 0, DifficultyTier.NORMAL));
        Assert.Equal(saved, (Player.Instance.GetResource(ResourceType.GOLD), Agent.GetXP(), Agent.GetLevel()));
    }

    [Fact]
    public void VictoryWithAHeroAtTheLastLevelCanBeLeft()
    {
        TestGame.StartReturning();
        // int.MaxValue / 2 keeps the added XP clear of int overflow; Win below passes only if the
        // victory dialog can still be left with no level left to reach.
        Agent.AddXP(int.MaxValue / 2); // to level 25, whose XP stays at that level's requirement
        MissionManager.Instance.StartMission(WorldDatabase.Instance.Get("World"), 1, 0, DifficultyTier.NORMAL);
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE, 10));
        Win(1, 0);
    }

    [Fact]
    public void LostBattleRevivesForTenGemsOnlyAndFleeReturnsToMissions()
    {
        TestGame.StartReturning();
        var world = WorldDatabase.Instance.Get("World");
        // The HARD tier of mission (1, 0) is used here; the test depends on this battle being
        // lost.
        MissionManager.Instance.StartMission(world, 1, 0, DifficultyTier.HARD);
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE, 10));
        Fight(() => Time.timeScale == 0); // the lost dialog pauses the battle

        var confirm = Find("ConfirmReviveDialog/ConfirmButton");
        // With no gems, the revive dialog hides its confirm button and offers the buy-gems button
        // instead.
        BattleLogic.Instance.ReviveButtonClick();
        Assert.False(confirm.activeSelf);
        Assert.True(Find("ConfirmReviveDialog/BuyGemsButton").activeSelf);

        Player.Instance.AddResources(ResourceType.GEMS, 10);
        BattleLogic.Instance.ReviveButtonClick();
        Assert.True(confirm.activeSelf);
        BattleLogic.Instance.ConfirmReviveButtonClick(Find("ConfirmReviveDialog"));
        // Gems drop from exactly 10 to 0, so the revive took all 10 gems that were added.
        Assert.Equal(0, Player.Instance.GetResource(ResourceType.GEMS));
        TestGame.RunFor(4); // a dead party would lose again 3 s on
        // Time running again after 4 shows that the revive resumed the battle and the lost dialog
        // did not return.
        Assert.Equal(1, Time.timeScale);

        BattleLogic.Instance.OpenPauseDialog();
        Assert.Equal(0, Time.timeScale);
        BattleLogic.Instance.ContinueMissionButtonClick(Find("PauseDialog"));
        Assert.Equal(1, Time.timeScale);
        BattleLogic.Instance.OpenPauseDialog();
        // Fleeing takes two clicks, the pause dialog's flee button and then the confirm dialog;
        // the mission stays uncompleted afterwards.
        BattleLogic.Instance.FleeMissionButtonClick(Find("PauseDialog"));
        BattleLogic.Instance.ConfirmFleeMissionButtonClick(Find("ConfirmFleeDialog"));
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.MISSIONS, 5));
        Assert.False(MissionManager.Instance.HasCompletedMission("World", 1, 0, DifficultyTier.HARD));
    }

    [Fact]
    public void MissionStartWithLeftShiftRunsTheSimulatorAndRestoresThePlayer()
    {
        TestGame.StartReturning();
        var world = WorldDatabase.Instance.Get("World");
        var player = Player.Instance;
        int energy = EnergyManager.Instance.GetCurrentEnergy(), level = Agent.GetLevel(), xp = Agent.GetXP();
        var log = new List<string>();
        Application.LogCallback onLog = (text, _, _) => log.Add(text);
        // The handler is added before the mission starts so the simulator's log lines are caught,
        // and it is removed before the asserts so it does not keep collecting.
        Application.logMessageReceived += onLog;
        // LeftShift is held only during the StartMission call, which the test uses to trigger the
        // simulator instead of a real battle.
        Input.Press(KeyCode.LeftShift);
        MissionManager.Instance.StartMission(world, 1, 0, DifficultyTier.NORMAL);
        Input.Release(KeyCode.LeftShift);
        TestGame.RunFor(2);
        Application.logMessageReceived -= onLog;

        Assert.Contains(log, l => l.StartsWith("Simulation results with hero level offset 1") && l.Contains("Using strategy"));
        Assert.Contains(log, l => l.StartsWith("Measured difficulty: "));

        // After the run the game is back in MISSIONS with energy unspent, and Player.Instance is a
        // new object whose Agent still has the old level and XP.
        Assert.False(Simulator.IsRunning);
        Assert.Equal(GameStateEnum.MISSIONS, TestGame.State);
        Assert.Equal(energy, EnergyManager.Instance.GetCurrentEnergy());
        Assert.NotSame(player, Player.Instance);
        Assert.Equal((level, xp), (Agent.GetLevel(), Agent.GetXP()));
    }
}
