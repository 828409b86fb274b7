// Starts the game for a test through the host's code, against the server stand-in in this process,
// on simulated time.
using System;
using System.Collections.Generic;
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

    /// A player past the tutorial: its mission completed through MissionManager and saved, then a new start of the same player.
    public static void StartReturning()
    {
        StartIn(GameStateEnum.BATTLE);
        MissionManager.Instance.GetProgress("World", DifficultyTier.NORMAL).Update(0, 1);
        GameLogic.Instance.SaveGame();
        RunUntil(() => !WWW.Pending);
        StartIn(GameStateEnum.MISSIONS, true);
        RunUntil(() => !WWW.Pending);
    }

    // The creatures' animator controllers are content this build lacks (a blank animator plays no states, so every
    // ability would end in "AnimationFail" with no effect). The test plays their part as the controllers' state machine
    // behaviours do: each requested state is entered and "Fire" is sent back through the creature's CreatureScript.
    static readonly Dictionary<CreatureScript, int> entered = new Dictionary<CreatureScript, int>();
    static void Animate()
    {
        foreach (var cs in UnityEngine.Object.FindObjectsOfType<CreatureScript>())
        {
            var a = cs.GetComponent<Animator>();
            int s = a.GetInteger("TargetState");
            if (!entered.TryGetValue(cs, out int e) || e != s) { entered[cs] = s; cs.OnStateEnter("AnimationState " + s); }
            if (a.GetBool("Fire")) { a.ResetTrigger("Fire"); cs.HandleAnimationEvent(new AnimationEvent { stringParameter = "Fire" }); }
        }
    }

    // A player who taps away conversations and attacks (or, when attack is held back, the ability next to it).
    public static bool Fight(Func<bool> until) => RunUntil(() =>
    {
        Animate();
        if (ConversationManager.Instance.HasPendingConversationElements()) MainMenuLogic.Instance.OnConversationObjectClick("Background");
        BattleLogic.Instance.OnAbilityButtonClick("0");
        BattleLogic.Instance.OnAbilityButtonClick("1");
        return until();
    }, 300);
}
