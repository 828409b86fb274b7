using System; using System.Reflection; using UnityEngine; using Xunit; using Xunit.Abstractions;
public class P1Debug {
    readonly ITestOutputHelper o; public P1Debug(ITestOutputHelper o) { this.o = o; }
    [Fact] public void Dbg() {
        TestGame.StartIn(GameStateEnum.BATTLE);
        MissionManager.Instance.FinishDungeonAndGrantRewards();
        TestGame.RunFor(2);
        TestGame.Start(true);
        GameStateEnum last = GameStateEnum.INIT;
        TestGame.RunUntil(() => { if (GameLogic.Instance && GameLogic.Instance.GameStateManager != null && TestGame.State != last) { last = TestGame.State; o.WriteLine(Time.time + " " + last); } return false; }, 5);
        var em = EnergyManager.Instance; o.WriteLine("energy " + em.GetCurrentEnergy());
        em.UseEnergy(em.GetCurrentEnergy());
        for (int i = 0; i < 10; i++) { EngineLoop.RunFor(40, 1f); o.WriteLine(Time.realtimeSinceStartup + " e=" + em.GetCurrentEnergy() + " next=" + typeof(EnergyManager).GetField("TimeToNextEnergy", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(em) + " " + TestGame.State); }
    }
}
