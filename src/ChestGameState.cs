/*
 * Shows a chest-opening scene and then the loot it held. Init must be called before the state is
 * entered, since it stores the loot, the return state and the chest prefab paths and resets the
 * step counter. On the first loop tick the chest and its effect spawn; after 2.5 seconds of
 * unscaled time the lottery result dialog opens, and closing it moves to the saved return state,
 * whose transition runs ExitAction to destroy the spawned objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ChestGameState : GameState
{
    // Member Fields
    private int State;
    private List<LootItem> Loot;
    private float Timer;
    /// <summary>
    /// SHOP unless SetReturnState accepts another value.
    /// </summary>
    private GameStateEnum ReturnState = GameStateEnum.SHOP;

    private string ChestPrefabName;
    private string ChestEffectName;
    private GameObject ChestGo;
    private GameObject ChestEffectGo;

    public ChestGameState(GameStateManager manager)
        : base(manager)
    {
    }

    // ChestGameState Instance
    public static ChestGameState Instance
    {
        get
        {
            return GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.CHEST) as ChestGameState;
        }
    }

    // Get Name
    public override GameStateEnum GetName()
    {
        return GameStateEnum.CHEST;
    }

    // Entry action
    public override bool EntryAction()
    {
        // Disable menu camera 
        UIManager.Instance.GetComponent<Camera>("Main Camera").enabled = false;
        UIManager.Instance.ToggleCanvasGroup("MainMenuTop", false);
        UIManager.Instance.ToggleCanvasGroup("MainMenuBottom", false);

        return true;
    }

    public override bool LoopAction()
    {
        // Unscaled time keeps the delay running even when Time.timeScale is zero.
        Timer += Time.unscaledDeltaTime;
        
        // Spawn the chest and VFX
        if (State == 0)
        {
            State = 1;
            // The timer restarts at spawn, so the 2.5 second delay counts from the chest
            // appearing, not from Init.
            Timer = 0;

            ChestGo = ResourceManager.Instance.SpawnResource(ChestPrefabName);
            ChestEffectGo = ResourceManager.Instance.SpawnResource(ChestEffectName);
        }

        // After some time, show the loot
        if (State == 1 && Timer > 2.5f)
        {
            State = 2;
            MainMenuLogic.Instance.OpenLotteryResultDialog(Loot);
        }

        return true;
    }

    // Exit action
    public override bool ExitAction()
    {
        // Enable menu camera
        UIManager.Instance.GetComponent<Camera>("Main Camera").enabled = true;
        UIManager.Instance.ToggleCanvasGroup("MainMenuTop", true);
        UIManager.Instance.ToggleCanvasGroup("MainMenuBottom", true);

        if (ChestGo)
        {
            GameObject.Destroy(ChestGo);
            ChestGo = null;
        }

        if (ChestEffectGo)
        {
            GameObject.Destroy(ChestEffectGo);
            ChestEffectGo = null;
        }

        return true;
    }

    public void Init(List<LootItem> loot, GameStateEnum returnState, ChestType chestType)
    {
        State = 0;
        Timer = 0;
        Loot = loot;

        SetReturnState(returnState);

        switch (chestType)
        {
            default:
                // Any chest type without a case leaves both prefab names null, and those nulls go
                // to SpawnResource on the first tick.
                ChestPrefabName = ChestEffectName = null;
                break;
            case ChestType.BASIC:
                ChestPrefabName = "Prefabs/Shop/Chests/chest_basic";
                ChestEffectName = "Prefabs/Shop/Chests/ChestEffects_basic";
                break;
            case ChestType.RARE:
                ChestPrefabName = "Prefabs/Shop/Chests/chest_rare";
                ChestEffectName = "Prefabs/Shop/Chests/ChestEffects_rare";
                break;
            case ChestType.EPIC:
                ChestPrefabName = "Prefabs/Shop/Chests/chest_epic";
                ChestEffectName = "Prefabs/Shop/Chests/ChestEffects_epic";
                break;
        }

        // Destroys objects left from an earlier opening, in case Init runs again before ExitAction
        // has cleared them.
        if (ChestGo)
        {
            GameObject.Destroy(ChestGo);
            ChestGo = null;
        }

        if (ChestEffectGo)
        {
            GameObject.Destroy(ChestEffectGo);
            ChestEffectGo = null;
        }
    }

    public void OnCloseLotteryResult()
    {
        GameLogic.Instance.SetState(this.ReturnState);
    }

    public void SetReturnState(GameStateEnum returnState)
    {
        // Only SHOP, MISSIONS and COMMUNITY are accepted; any other value is ignored and the
        // previous return state stays, so passing HOME to a fresh instance keeps SHOP.
        if (returnState == GameStateEnum.SHOP || returnState == GameStateEnum.MISSIONS || returnState == GameStateEnum.COMMUNITY)
        {
            this.ReturnState = returnState;
        }    
    }
}
