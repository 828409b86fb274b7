using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BattleTests
{
    readonly ITestOutputHelper o;
    public BattleTests(ITestOutputHelper o) { this.o = o; }
    static T F<T>(object x, string n) => (T)x.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(x);
    static Battle B => F<Battle>(BattleGameState.Instance, "Battle");

    [Fact]
    public void Explore()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        var sw = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; i < 600 && TestGame.State == GameStateEnum.BATTLE; i++)
        {
            var b = B;
            var ah = F<BattleHero>(b, "ActiveHero");
            o.WriteLine($"t={Time.time:F1} ms={F<int>(b,"Milliseconds")} bar={F<int>(b,"BarMilliseconds")} step={F<int>(b,"TutorialStep")} active={ah?.Name} out={F<BattleOutcome>(b,"outcome")} conv={ConversationManager.Instance.HasPendingConversationElements()} creatures={F<System.Collections.Generic.List<Creature>>(b,"Creatures").Count(c=>!c.IsDead)} action={F<object>(b,"ActiveAction")?.GetType().Name}");
            if (ah != null) BattleLogic.Instance.OnAbilityButtonClick("0");
            TestGame.RunFor(1);
        }
        o.WriteLine("state " + TestGame.State + " real " + sw.ElapsedMilliseconds);
    }
}
