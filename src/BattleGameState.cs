/*
 * Runs the battle: on entry it swaps the menu canvas and camera for the battle canvas and camera,
 * builds a Battle from the current mission, difficulty and party, and starts it unpaused; on exit
 * it reverses those changes. Each loop tick passes a two-finger pinch ratio to the Battle and then
 * updates it, and the touch, ability-button and animation-event handlers forward straight to it.
 * The Battle field is assigned only in EntryAction, so those forwarding methods expect the state
 * to have been entered first. Revive and ContinueGame keep the background music pause in step with
 * the battle pause.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using DorneFen.Social;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class BattleGameState : GameState
{
    // Members
    private Battle Battle;
    /// <summary>
    /// Number of revives bought in the current battle. It is reset to zero on entry and sent with
    /// each revive analytics event, so the first revive reports 1.
    /// </summary>
    private int ReviveAmount;

    private Transform BattleScene;

    public BattleGameState(GameStateManager manager)
        : base(manager)
    {
    }

    // List of UI canvased that are not being used in battle to hide
    private static string[] unusedUI = { "SettingsScreen",
                               "HomeScreen",
                               "HeroesScreen",
                               "PartyScreen",
                               "NewMissionsScreen",
                               "DungeonScreen",
                               "ShopScreen",
                               "AnnouncementsScreen",
                               "MainMenuBottom",
                               "DialogWindows" };
    // BattleGameState Instance
    public static BattleGameState Instance
    {
        get
        {
            // Looks the state up in the manager on every access, so this is null if no BATTLE
            // state is registered or the registered one is another type.
            return GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.BATTLE) as BattleGameState;
        }
    }

    // Get Name
    public override GameStateEnum GetName()
    {
        return GameStateEnum.BATTLE;
    }

    // Entry action
    public override bool EntryAction()
    {
        // Keep the device awake
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // A target of zero sets no explicit cap; when limiting is on, the battle rate is used, and
        // ExitAction switches back to the menu rate.
        Application.targetFrameRate = GameLogic.Instance.IsFramerateLimited ? GameLogic.BATTLE_FRAMES_PER_SECOND : 0;

        // Menu music is paused here, and the ContinueGame(true) call at the end of entry unpauses
        // the background after the battle music is set.
        SoundManager.Instance.PauseBackground(true);

        // Disable menu and camera 
        UIManager.Instance.ToggleCanvasGroup("MainMenu", false);
        UIManager.Instance.GetComponent<Camera>("Main Camera").enabled = false;

        // Hides the listed menu canvases so they neither draw nor take input behind the battle.
        ToggleUnusedUI(false);

        // Enable the battle canvas and camera
        BattleLogic.Instance.BattleCanvas.gameObject.SetActive(true);
        BattleLogic.Instance.BattleCamera.enabled = true;

        // Difficulty is read once, so the Battle and the music lookup below use the same tier.
        DifficultyTier difficulty = MissionManager.Instance.CurrentDifficulty;
        ReviveAmount = 0;

        MissionManager.Instance.StartBattle();
        // The global:: prefix is needed because the field named Battle hides the Battle type name
        // inside this class.
        Battle = new Battle(MissionManager.Instance.CurrentMission, difficulty, global::Battle.AssembleCurrentParty(false), false, 0, null);
        Battle.Start();

        // Disable the pause button while the tutorial is running.
        BattleLogic.Instance.PauseButton.SetActive(!Battle.IsInTutorial());

        // Set battle music.  If none is specified, then use forest spirit.
        SoundManager.Instance.SetBackgroundMusic(MissionManager.Instance.CurrentMission.GetWaveDifficulty(difficulty).MusicName ?? MissionManager.Instance.CurrentMission.MusicName ?? SoundManager.DEFAULT_BATTLE_MUSIC);

        // Unpauses both the battle and the background music, so play starts as soon as entry
        // finishes.
        ContinueGame(true);
        return true;
    }

    public override bool LoopAction()
    {
        // Pinch input is passed to the battle before its per-frame update.
        PinchDetection();
        Battle.Update();
        
        return true;
    }

    void PinchDetection()
    {
        // Acts only on exactly two touches; one finger, or three or more, is ignored.
        if (Input.touchCount == 2)
        {
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);

            // Subtracting deltaPosition gives each finger's position on the previous frame, so
            // dPrev is the separation the fingers had then.
            Vector2 dPrev0 = touch0.position - touch0.deltaPosition;
            Vector2 dPrev1 = touch1.position - touch1.deltaPosition;
            float dPrev = (dPrev0 - dPrev1).magnitude;

            float d = (touch0.position - touch1.position).magnitude;

            float diff = dPrev - d;
            // A ratio above 1 means the fingers moved together: for example, 200 px last frame and
            // 100 px now gives 2. Clamping the divisor to at least 1 keeps the ratio finite when
            // both touches share a point.
            float ratio = dPrev / Mathf.Max(1, d);

            Battle.OnPinch(ratio);
        }
    }

    // Exit action
    public override bool ExitAction()
    {
        // Restores the menu frame rate and lets the device sleep according to its own setting
        // again.
        Application.targetFrameRate = GameLogic.Instance.IsFramerateLimited ? GameLogic.MENU_FRAMES_PER_SECOND : 0;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        SoundManager.Instance.SetNewMenuMusic();
        SoundManager.Instance.PauseBackground(true);

        Battle.Stop();
        Battle.SetPaused(false);

        // Undoes the entry steps, re-showing the hidden menu canvases before the main menu camera
        // comes back.
        ToggleUnusedUI(true);

        // Enable menu camera
        UIManager.Instance.ToggleCanvasGroup("MainMenu", true);
        UIManager.Instance.GetComponent<Camera>("Main Camera").enabled = true;

        // Disable the battle canvas and camera
        BattleLogic.Instance.BattleCanvas.gameObject.SetActive(false);
        BattleLogic.Instance.BattleCamera.enabled = false;

        return true;
    }

    public void OnAbilityButtonClick(int index)
    {
        Battle.OnAbilityButtonClick(index);
    }

    // Called by an event trigger when the user touches the battle window
    public void OnTouchDown(PointerEventData eventData, GameObject gameObject)
    {
        Battle.OnTouchDown(eventData, gameObject);
    }

    // Called by an event trigger when the user drags on the battle window
    public void OnTouchDrag(PointerEventData eventData, GameObject gameObject)
    {
        Battle.OnTouchDrag(eventData, gameObject);
    }

    // Called by an event trigger when the user lifts on the battle window
    public void OnTouchUp(PointerEventData eventData, GameObject gameObject)
    {
        Battle.OnTouchUp(eventData, gameObject);
    }

    public void AnimationEventTrigger(string eventTrigger)
    {
        Battle.AnimationEventTrigger(eventTrigger);
    }

    // Pay to revive more units and continue the battle
    public void Revive()
    {
        // A revive is only bought when the battle has stopped running; calls made while it runs do
        // nothing and deduct no gems.
        if (!Battle.IsRunning)
        {
            ReviveAmount++;

            // The cost is taken by adding the negative of REVIVE_COST gems.
            Player.Instance.AddResources(ResourceType.GEMS, -GameLogic.REVIVE_COST);
            Analytics.Instance.GenericSendEvent("Battle", "Revive", MissionManager.Instance.CurrentMission.GetAnalyticsName(MissionManager.Instance.CurrentDifficulty), ReviveAmount, true);

            Battle.Revive();
            
            ContinueGame(true);
        }
    }

    /// <summary>
    /// true unpauses both the music and the battle, and false pauses both, so the two never drift
    /// apart.
    /// </summary>
    public void ContinueGame(bool isRunning)
    {
        SoundManager.Instance.PauseBackground(!isRunning);
        Battle.SetPaused(!isRunning);
    }

    // Asset Bundle handling
    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
        // Reads the same current mission and difficulty that EntryAction uses, so the requested
        // bundles match the battle it builds.
        Mission mission = MissionManager.Instance.CurrentMission;
        DifficultyTier difficulty = MissionManager.Instance.CurrentDifficulty;
        Wave wave = mission.GetWave(difficulty);
        List<LootItem>  loot = mission.GetDroppedLoot(difficulty);
        // Its music name leads the same fallback chain EntryAction uses (wave difficulty, then
        // mission, then the default), so the track chosen there is the one loaded here.
        WaveDifficulty waveDifficulty = mission.GetWaveDifficulty(difficulty);

        // Each hero in the current party contributes its own bundles.
        List<Hero> currentParty = Player.Instance.GetCurrentParty();
        for (int i = 0; i < currentParty.Count; i++)
        {
            assetBundles.AddRequiredAssetBundles(currentParty[i]);
        }

        assetBundles.AddRequiredAssetBundles(wave);
        assetBundles.AddRequiredAssetBundles(mission);

        // Add Sounds
        assetBundles.AddAsset(waveDifficulty.MusicName ?? mission.MusicName ?? SoundManager.DEFAULT_BATTLE_MUSIC);

        // These sound bundles are requested by fixed name for every mission.
        assetBundles.AddAssetBundle("sounds-weapons");
        assetBundles.AddAssetBundle("sounds-explosions");
        assetBundles.AddAssetBundle("sounds-abilities");
        assetBundles.AddAssetBundle("sounds-ui");
    }

    public void ToggleUnusedUI(bool enable)
    {
        // Names with no matching object are skipped, so the list can include canvases absent from
        // the current scene.
        foreach(string uiName in BattleGameState.unusedUI)
        {
            GameObject canvas = UIManager.Instance.Find(uiName);
            if (canvas)
            {
                canvas.SetActive(enable);
            }
        }
    }

    public override bool TransitionInto(GameState newState)
    {
        // Returning to any of these menu states re-shows the top and bottom menu bars before the
        // base transition runs; any other target leaves them as they are.
        switch (newState.GetName())
        {
            case GameStateEnum.HOME:
            case GameStateEnum.MISSIONS:
            case GameStateEnum.HEROES:
            case GameStateEnum.PARTY:
            case GameStateEnum.COMMUNITY:
            case GameStateEnum.SHOP:
            case GameStateEnum.ARENA:
            {
                UIManager.Instance.ToggleCanvasGroup("MainMenuTop", true);
                UIManager.Instance.ToggleCanvasGroup("MainMenuBottom", true);
                break;
            }
        }

        return base.TransitionInto(newState);
    }
}
