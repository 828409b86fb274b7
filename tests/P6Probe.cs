using System; using System.Collections; using System.Collections.Generic; using System.Linq; using System.Reflection; using UnityEngine; using Xunit; using Xunit.Abstractions;
public class P6Probe {
    readonly ITestOutputHelper o; public P6Probe(ITestOutputHelper o) { this.o = o; }
    static readonly HashSet<string> seen = new HashSet<string>(), active = new HashSet<string>();
    static void Sample() {
        var l = (IList)typeof(EngineLoop).GetField("behaviours", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        foreach (MonoBehaviour m in l) { seen.Add(m.GetType().Name); if (m && m.isActiveAndEnabled) active.Add(m.GetType().Name); }
    }
    static void Fight(Func<bool> until) => typeof(BattleTests).GetMethod("Fight", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { (Func<bool>)(() => { Sample(); return until(); }) });
    [Fact] public void Probe() {
        var logs = new List<string>();
        AppDomain.CurrentDomain.FirstChanceException += (_, e) => { lock (logs) logs.Add("FCE " + e.Exception.GetType().Name + ": " + e.Exception.Message + " @ " + new System.Diagnostics.StackTrace(1).ToString().Split('\n').Skip(0).Take(6).Aggregate("", (a, b) => a + " | " + b.Trim())); };
        Application.logMessageReceived += (s, st, t) => { if (t != LogType.Log) logs.Add(t + ": " + s + "\n" + st); };
        try { throw new InvalidOperationException("probe"); } catch { }
        TestGame.StartIn(GameStateEnum.BATTLE);
        Fight(() => MissionManager.Instance.HasCompletedMission("World", 0, 0, DifficultyTier.NORMAL));
        TestGame.RunUntil(() => { Sample(); return false; }, 10);
        BattleLogic.Instance.ToWorldMapButtonClick(UIManager.Instance.Find("BattleWonDialog"));
        TestGame.RunFor(3);
        TestGame.StartIn(GameStateEnum.MISSIONS, keepPlayer: true);
        var world = WorldDatabase.Instance.Get("World");
        MissionManager.Instance.StartMission(world, 1, 0, DifficultyTier.NORMAL);
        TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE, 10);
        Fight(() => MissionManager.Instance.HasCompletedMission("World", 1, 0, DifficultyTier.NORMAL));
        TestGame.RunUntil(() => { Sample(); return false; }, 10);
        BattleLogic.Instance.ToWorldMapButtonClick(UIManager.Instance.Find("BattleWonDialog"));
        TestGame.RunUntil(() => TestGame.State == GameStateEnum.MISSIONS, 5);
        MissionManager.Instance.StartMission(world, 1, 0, DifficultyTier.HARD);
        TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE, 10);
        Fight(() => Time.timeScale == 0);
        Player.Instance.AddResources(ResourceType.GEMS, 10);
        BattleLogic.Instance.ReviveButtonClick();
        BattleLogic.Instance.ConfirmReviveButtonClick(UIManager.Instance.Find("ConfirmReviveDialog"));
        Fight(() => Time.timeScale == 0);
        o.WriteLine("SEEN: " + string.Join(" ", seen.OrderBy(x => x)));
        o.WriteLine("ACTIVE: " + string.Join(" ", active.OrderBy(x => x)));
        o.WriteLine("LOGS: " + string.Join("\n", logs.Distinct()));
    }
}
