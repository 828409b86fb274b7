/*
 * Owns one instance of each screen state, keyed by GameStateEnum, and switches between them.
 * SetState only queues a request; Update applies every queued switch in order and then runs the
 * loop of whichever state is current. A switch exits the old state. If the new state's asset
 * bundles are not all present, the switch enters LOADING_ASSETS instead, and that state later
 * requests the original target.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GameStateManager
{
	private Queue StateQ;

	/// <summary>
	/// The gameStates initializer runs before this constructor body, so registration works here;
	/// registering the same key twice throws from Dictionary.Add.
	/// </summary>
	public GameStateManager() {
		StateQ = new Queue();

		RegisterGameState(GameStateEnum.SETTINGS, new SettingsGameState(this));
		RegisterGameState(GameStateEnum.BATTLE, new BattleGameState(this));
		RegisterGameState(GameStateEnum.COMMUNITY, new CommunityGameState(this));
		RegisterGameState(GameStateEnum.MISSIONS, new MissionsGameState(this));
        RegisterGameState(GameStateEnum.SHOP, new ShopGameState(this));
        RegisterGameState(GameStateEnum.LOADING_ASSETS, new LoadingAssetsGameState(this));
        RegisterGameState(GameStateEnum.INIT, new InitGameState(this));
		RegisterGameState(GameStateEnum.ANNOUNCEMENTS, new AnnouncementsGameState(this));
		RegisterGameState(GameStateEnum.CHEST, new ChestGameState(this));
		RegisterGameState(GameStateEnum.ARENA, new ArenaGameState(this));
		RegisterGameState(GameStateEnum.CHAT, new ChatGameState(this));
		RegisterGameState(GameStateEnum.HOME, new HomeGameState(this));
		RegisterGameState(GameStateEnum.HEROES, new HeroesGameState(this));
		RegisterGameState(GameStateEnum.PARTY, new PartyGameState(this));
	}

	private Dictionary<GameStateEnum, GameState> gameStates = new Dictionary<GameStateEnum, GameState>();

	/// <summary>
	/// Until the first switch, CurrentState is MISSIONS, so the first SetStateCore runs the
	/// MISSIONS exit hooks.
	/// </summary>
	public GameStateEnum CurrentState = GameStateEnum.MISSIONS;
	public GameStateEnum PreviousState = GameStateEnum.MISSIONS;

	public void RegisterGameState(GameStateEnum gameStateEnum, GameState gameState)
	{
		gameStates.Add(gameStateEnum, gameState);
	}

	public GameState FindGameState(GameStateEnum gameStateEnum)
	{
		GameState gameState = null;
		gameStates.TryGetValue(gameStateEnum, out gameState);
		return gameState;
	}

	public void Update()
	{
		// Switches are applied only here, so a state that calls SetState inside its own hooks
		// queues a request; it is processed by this same loop rather than nested inside the
		// running switch.
		while (StateQ.Count > 0)
		{
			SetStateCore((GameStateEnum)StateQ.Dequeue());
		}

		GameLogic.Instance.LoopAction(CurrentState);

		GameState gameState = FindGameState(CurrentState);
		if (gameState != null)
			gameState.LoopAction();
	}

    public void SetStateCore(GameStateEnum newState)
    {
        GameLogic.Instance.ExitAction(CurrentState);

        GameState currentGameState = FindGameState(CurrentState);
        GameState newGameState = FindGameState(newState);

        // Example: asking for HEROES while a bundle is missing enters LOADING_ASSETS with HEROES
        // as the success state and the old state as the fail state. PreviousState becomes the old
        // state now, and becomes LOADING_ASSETS once loading finishes.
        if (newState != GameStateEnum.LOADING_ASSETS) {
            RequiredAssetBundles requiredAssetBundles = new RequiredAssetBundles();
            requiredAssetBundles.AddRequiredAssetBundles(newGameState);
            List<string> assetBundleNames = requiredAssetBundles.GetAssetBundleNames();
            string missingAssetBundleName = null;
            if (!AssetBundles.AssetBundleManager.HasAllAssetBundles(assetBundleNames, out missingAssetBundleName)) {
                LoadingAssetsGameState.Instance.SetSuccessAndFailStates(newState, CurrentState);
                LoadingAssetsGameState.Instance.SetRequiredAssetBundles(requiredAssetBundles);
                newState = GameStateEnum.LOADING_ASSETS;
                newGameState = FindGameState(newState);
            }
        }

        if (currentGameState != null)
            currentGameState.ExitAction();

        if (currentGameState != null && newGameState != null) {
            currentGameState.TransitionInto(newGameState);
            newGameState.TransitionFrom(currentGameState);
        }

        // A full garbage collection runs on every switch, between the old state's exit and the new
        // state's entry.
        System.GC.Collect();

        GameLogic.Instance.GameState = newState;

        PreviousState = CurrentState;
        CurrentState = newState;

        // GameLogic's entry runs before the state's own EntryAction and LateEntryAction.
        GameLogic.Instance.EntryAction(newState);

        if (newGameState != null) {
            newGameState.EntryAction();
            newGameState.LateEntryAction();
        }
    }

	public void SetState(GameStateEnum newState)
	{
		StateQ.Enqueue(newState);
	}
}
