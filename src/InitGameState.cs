/*
 * First state. Its entry hides the top and bottom main-menu bars. Leaving it for one of the six
 * main-menu screens shows them again, and any other target leaves them hidden.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;


public class InitGameState : GameState {
	private List<GameObject> ShopListItems = new List<GameObject>();
	private List<ShopObjectScript> ShopScripts = new List<ShopObjectScript>();
	private GameObject ShopList;
	private ScrollRect ShopScrollRect;
	public ShopItem SelectedItem;

    public InitGameState(GameStateManager manager) : base(manager) {
	}

	public override GameStateEnum GetName() {
		return GameStateEnum.INIT;
	}

	public override bool EntryAction() {
		UIManager.Instance.ToggleCanvasGroup("MainMenuTop", false);
		UIManager.Instance.ToggleCanvasGroup("MainMenuBottom", false);
		return true;
	}

	public override bool LoopAction() {
		return true;
	}

	public override bool ExitAction() {
		return true;
	}

	/// <summary>
	/// Runs on the old state during a switch, before the new state's TransitionFrom and
	/// EntryAction, so the bars are visible before the new screen enters.
	/// </summary>
	public override bool TransitionInto(GameState newState) {
		switch (newState.GetName()) {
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
