// The start: stands in for the engine's player and the game's scenes. It builds the objects that the
// scenes hold and no code creates, wires the inspector fields the code reads with blank placeholders,
// and loads scene 0 (Init), which loads "Game" as the code does.
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
    public const string ServerSetting = "GAME_SERVER_ADDRESS";

    /// A new start of the game, as a new process would have it: engine, plug-ins and the game's singletons fresh.
    public static void ColdStart()
    {
        EngineLoop.Reset();
        AssetBundles.AssetBundleManager.Reset();
        // The game's statics as a new process has them: each type's fields cleared and its static initializers run
        // again (the types with a static constructor of their own first, so the singletons they touch are cleared after).
        foreach (var type in typeof(GameLogic).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition).OrderBy(t => t.Attributes.HasFlag(TypeAttributes.BeforeFieldInit)))
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
            if (type.TypeInitializer != null) Rerun(type.TypeInitializer);
        }
        Resources.BlankMade = CreatureAnimatorController.Attach;
        EngineLoop.SceneBuilder = BuildScene;
        SceneManager.LoadScene(0);
    }

    static void BuildScene(Scene scene)
    {
        if (scene.buildIndex == 0)
        {
            Set(new GameObject("Init").AddComponent<Init>(), "LoadBar", Blank<Image>("InitCanvas/LoadBar"));
        }
        else if (scene.name == "Game")
        {
            new GameObject("GameLogic").AddComponent<GameLogic>();
            new GameObject("MainMenuLogic").AddComponent<MainMenuLogic>();
            new GameObject("MissionManager").AddComponent<MissionManager>();
            var analytics = new GameObject("Analytics").AddComponent<Analytics>();
            analytics.googleAnalytics = analytics.gameObject.AddComponent<GoogleAnalyticsV4>();
            var battle = GameObject.Find("BattleLogic").GetComponent<BattleLogic>();
            battle.BattleCamera = Blank<Camera>("BattleCamera");
            battle.BattleCanvas = Blank<Canvas>("BattleCanvas");
            battle.SceneryUI = Blank<RawImage>("BattleCanvas/SceneryUI");
            battle.Holder = GameObject.Find("BattleHolder").transform;
            battle.PauseButton = GameObject.Find("BattleInterface/PauseButton");
            battle.AttackButtonActive = GameObject.Find("BattleInterface/AttackButtonActive");
            battle.AbilityButtons = Five(i => GameObject.Find("BattleInterface/AbilityButton" + i));
            battle.AbilityImages = Five(i => Blank<Image>("BattleInterface/AbilityButton" + i + "/Image"));
            battle.AbilityTexts = Five(i => Blank<Text>("BattleInterface/AbilityButton" + i + "/Text"));
            battle.AbilityCosts = Five(i => GameObject.Find("BattleInterface/AbilityButton" + i + "/AbilityCost"));
            battle.AbilityCooldowns = Five(i => Blank<Image>("BattleInterface/AbilityButton" + i + "/Cooldown"));
        }
    }

    // The runtime runs a static initializer only once; a call of it runs it again.
    static void Rerun(ConstructorInfo initializer)
    {
        var method = new DynamicMethod("Rerun", null, Type.EmptyTypes, typeof(GameHost).Module, true);
        var il = method.GetILGenerator();
        il.Emit(OpCodes.Call, initializer);
        il.Emit(OpCodes.Ret);
        method.Invoke(null, null);
    }

    // A blank placeholder object at that path, with the asked component.
    static T Blank<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

    static T[] Five<T>(Func<int, T> make) => Enumerable.Range(0, 5).Select(make).ToArray();

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
