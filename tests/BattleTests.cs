using System;
using System.Collections.Generic;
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

    // Plays the part of the creatures' animator controllers, which the game's content would hold: the requested state is
    // entered and "Fire" is sent, through CreatureScript as the controller's state machine behaviours do.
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

    [Fact]
    public void Many()
    {
        int w = 0, d = 0;
        for (int k = 0; k < 20; k++)
        {
            TestGame.StartIn(GameStateEnum.BATTLE);
            TestGame.RunUntil(() =>
            {
                Animate();
                if (ConversationManager.Instance.HasPendingConversationElements()) MainMenuLogic.Instance.OnConversationObjectClick("Background");
                foreach (var i in new[] { 1, 0, 2, 3 }) if (F<BattleHero>(B, "ActiveHero") != null) BattleLogic.Instance.OnAbilityButtonClick(i.ToString());
                return F<BattleOutcome>(B, "outcome") != BattleOutcome.PENDING;
            }, 600);
            if (F<BattleOutcome>(B, "outcome") == BattleOutcome.VICTORY) w++; else d++;
        }
        o.WriteLine($"MANY win {w} def {d}");
    }
    [Fact]
    public void Explore()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        var sw = System.Diagnostics.Stopwatch.StartNew();
        float next = 0;
        TestGame.RunUntil(() =>
        {
            Animate();
            var b = B;
            var ah = F<BattleHero>(b, "ActiveHero");
            if (Time.time > next) { next += 1; o.WriteLine($"t={Time.time:F1} ms={F<int>(b,"Milliseconds")} bar={F<int>(b,"BarMilliseconds")} step={F<int>(b,"TutorialStep")} active={ah?.Name} out={F<BattleOutcome>(b,"outcome")} conv={ConversationManager.Instance.HasPendingConversationElements()} creatures={F<List<Creature>>(b,"Creatures").Count(c=>!c.IsDead)} hp={string.Join(",", F<List<BattleHero>>(b,"Heroes").Where(h=>h!=null).Select(h=>(int)h.Hitpoints+"/"+h.GetMaxHitpoints()+" atk"+h.GetStat(Stat.ATTACK)+" sci"+h.GetStat(Stat.SCIENCE)+" "+h.GetWeaponType()+" def"+h.GetStat(Stat.DEFENSE)))} en={string.Join(",", F<List<Creature>>(b,"Creatures").Select(h=>(int)h.Hitpoints+"/"+h.GetMaxHitpoints()+" atk"+h.GetStat(Stat.ATTACK)+" def"+h.GetStat(Stat.DEFENSE)))} action={F<CreatureAction>(b,"ActiveAction")?.Ability.GetName()}"); }
            if (ConversationManager.Instance.HasPendingConversationElements()) MainMenuLogic.Instance.OnConversationObjectClick("Background");
            for (int i = 0; i < 5 && F<BattleHero>(B, "ActiveHero") != null; i++) BattleLogic.Instance.OnAbilityButtonClick(i.ToString());
            return TestGame.State != GameStateEnum.BATTLE || F<bool>(b, "DidProcessOutcome");
        }, 600);
        o.WriteLine("state " + TestGame.State + " real " + sw.ElapsedMilliseconds + " t=" + Time.time);
    }
}
public class SimExplore
{
    [Fact]
    public void Sim()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        ConversationManager.Instance.StopConversation();
        foreach (var (z, m) in new[] { (0, 0), (1, 0), (1, 1) })
        foreach (TurnBasedSimulationStrategy st in new TurnBasedSimulationStrategy[] { new TurnBasedIdleSimulationStrategy(), new RandomActionSimulationStrategy() })
        {
            var mission = WorldDatabase.Instance.Get("World").GetZone(z).GetMission(m);
            int w = 0, d = 0, p = 0;
            for (int i = 0; i < 100; i++)
            {
                var b = new Battle(mission, DifficultyTier.NORMAL, Battle.AssembleParty(Player.Instance.GetCurrentParty(), true), true, 0, st);
                b.Start(); var r = b.Simulate(90000); b.Stop();
                ConversationManager.Instance.StopConversation();
                if (r.BattleOutcome == BattleOutcome.VICTORY) w++; else if (r.BattleOutcome == BattleOutcome.DEFEAT) d++; else p++;
            }
            Console.WriteLine($"SIM {mission.GetNameKey()} {st} win {w} def {d} pend {p}");
        }
    }
}
