// Starts the game for a test through the host's code, against the server stand-in in this process,
// on simulated time.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    static GameServer.Server server;

    public static GameServer.Server Server
    {
        get
        {
            if (server == null)
            {
                server = new GameServer.Server();
                server.Start();
                Environment.SetEnvironmentVariable(GameHost.ServerSetting, server.Address);
            }
            return server;
        }
    }

    /// Starts the game as a new process; a new player (new PlayerPrefs file) unless keepPlayer.
    public static void Start(bool keepPlayer = false)
    {
        _ = Server;
        if (!keepPlayer) PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        GameHost.ColdStart();
    }

    /// Steps frames until the condition holds; false after that many seconds of game time.
    public static bool RunUntil(Func<bool> condition, float seconds = 60) => EngineLoop.RunUntil(condition, seconds);

    public static void RunFor(float seconds) => EngineLoop.RunFor(seconds);

    public static GameStateEnum State => GameLogic.Instance.GameStateManager.CurrentState;

    /// Starts the game and waits until it reaches that state.
    public static void StartIn(GameStateEnum state, bool keepPlayer = false)
    {
        Start(keepPlayer);
        Xunit.Assert.True(RunUntil(() => GameLogic.Instance && GameLogic.Instance.GameStateManager != null && GameLogic.Instance.CanSaveGame && State == state), "game never reached " + state);
    }

    /// A player who has won the tutorial, as the game records a won mission, starts again: lands in MISSIONS.
    public static void StartReturning()
    {
        StartIn(GameStateEnum.BATTLE);
        MissionManager.Instance.FinishDungeonAndGrantRewards();
        RunFor(2);
        StartIn(GameStateEnum.MISSIONS, true);
        RunUntil(() => !WWW.Pending);
    }

    // A player who taps away conversations and attacks (or, when attack is held back, the ability next to it).
    public static bool Fight(Func<bool> until) => RunUntil(() =>
    {
        if (ConversationManager.Instance.HasPendingConversationElements()) MainMenuLogic.Instance.OnConversationObjectClick("Background");
        BattleLogic.Instance.OnAbilityButtonClick("0");
        BattleLogic.Instance.OnAbilityButtonClick("1");
        return until();
    }, 300);
}
