/*
 * Holding state entered when a target state's asset bundles are missing. It shows a loading dialog
 * and loads the bundles set by the manager, then requests the success state. On failure it asks
 * the player to retry or give up and go to the fail state. Leaving it for a main-menu screen shows
 * the top and bottom bars, as InitGameState does.
 */
using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;

public class LoadingAssetsGameState : GameState {
    private RequiredAssetBundles RequiredAssetBundles;
    /// <summary>
    /// These defaults are used only if SetSuccessAndFailStates was never called.
    /// </summary>
    private GameStateEnum SuccessState = GameStateEnum.BATTLE;
    private GameStateEnum FailState = GameStateEnum.MISSIONS;

    public LoadingAssetsGameState(GameStateManager manager)
        : base(manager)
    {
    }

    public static LoadingAssetsGameState Instance
    {
        get
        {
            return GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.LOADING_ASSETS) as LoadingAssetsGameState;
        }
    }

    public override GameStateEnum GetName() {
        return GameStateEnum.LOADING_ASSETS;
    }

    public void SetSuccessAndFailStates(GameStateEnum successState, GameStateEnum failState) {
        SuccessState = successState;
        FailState = failState;
    }

    public void SetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles) {
        RequiredAssetBundles = requiredAssetBundles;
    }

    public override bool EntryAction() {
        MainMenuLogic.Instance.OpenDialog("LoadingDialog");
        // Success and failure arrive as callbacks; this state only queues the next state, which
        // the manager applies when it next drains its queue.
        GameLogic.Instance.LoadRequiredAssetBundles(RequiredAssetBundles, OnSuccess, OnFailure);
        return true;
    }

    public override bool LoopAction() {
        return true;
    }

    public void OnSuccess() {
        GameLogic.Instance.SetState(SuccessState);
    }

    public void OnFailure(){
        GenericDialogs.ShowGenericCancelOKDialog("Cannot connect to the server. Retry?", "Yes", "No", OnPressedYes, OnPressedNo);
    }

    public void OnPressedYes(){
        // Retry reruns the whole entry, opening the loading dialog again and restarting the load
        // with the same bundles.
        EntryAction();
    }

    public void OnPressedNo() {
        GameLogic.Instance.SetState(FailState);
    }

    public override bool ExitAction()
    {
        // Closes the dialog opened in EntryAction, whatever the outcome.
        MainMenuLogic.Instance.CloseDialog(UIManager.Instance.Find("LoadingDialog"));
        return true;
    }

    public override bool TransitionInto(GameState newState)
    {
        switch (newState.GetName())
        {
            case GameStateEnum.HOME:
            case GameStateEnum.MISSIONS:
            case GameStateEnum.HEROES:
            case GameStateEnum.PARTY:
            case GameStateEnum.COMMUNITY:
            case GameStateEnum.SHOP:
                UIManager.Instance.ToggleCanvasGroup("MainMenuTop", true);
                UIManager.Instance.ToggleCanvasGroup("MainMenuBottom", true);
                break;
        }
        return base.TransitionInto(newState);
    }
}
