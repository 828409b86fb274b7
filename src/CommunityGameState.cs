/*
 * Drives the community screen. On entry it shows the screen and asks the server for friends,
 * incoming and outgoing requests, suggestions and social points, then rebuilds the two scrolling
 * lists and the chest bar from the reply. A search replaces the right-hand list with its results,
 * and helping a friend adds points locally. Clicking an unlocked chest asks the server to reset
 * points, then draws loot from SocialChestContent and loads the chest scene. Server replies arrive
 * through callbacks, so the fields change whenever a reply lands, not in the order the requests
 * were made.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using SimpleJSON;

public class CommunityGameState : GameState {
	/// <summary>
	/// The lookups are done once here and cached; the screen is then hidden and is shown again only
	/// by EntryAction.
	/// </summary>
	public CommunityGameState(GameStateManager manager) : base(manager) {
		// onEndEdit fires when the field loses focus or is submitted, so either one runs a player
		// search with the text the field holds.
		GetSearchInputField().onEndEdit.AddListener(OnSubmitSearch);
		FriendsCountText = UIManager.Instance.GetComponent<Text>("CommunityScreen/Image/FriendsCount");
		FriendListHolder = UIManager.Instance.GetComponent<Transform>("CommunityScreen/Image/Left/Background/Scroll View/Viewport/FriendList");
		RecommendationsListHolder = UIManager.Instance.GetComponent<Transform>("CommunityScreen/Image/Right/Background/Scroll View/Viewport/RecommendationsList");

		UIManager.Instance.EnableObject("CommunityScreen", false);
	}

	/// <summary>
	/// Loot drawn when the chest is opened; gold is added with a lower weight (0.3) than each of
	/// the four other resources (0.8).
	/// </summary>
	public static LootTable SocialChestContent = new WeightedLootTable()
		.Add(new ResourcesLotteryItem(ResourceType.GOLD, 2000, 3000), 0.3f)
		.Add(new ResourcesLotteryItem(ResourceType.YELLOW, 30, 50), 0.8f)
		.Add(new ResourcesLotteryItem(ResourceType.GREEN, 30, 50), 0.8f)
		.Add(new ResourcesLotteryItem(ResourceType.RED, 30, 50), 0.8f)
		.Add(new ResourcesLotteryItem(ResourceType.ORICHALCUM, 30, 50), 0.8f);

	private Text FriendsCountText;
	/// <summary>
	/// Stays true once the recommendations list has been filled, by suggestions or by a search, so
	/// later friend-list refreshes in the same visit do not overwrite it.
	/// </summary>
	private bool HasFilledSuggestions = false;
	private Transform FriendListHolder;
	private Transform RecommendationsListHolder;

	/// <summary>
	/// Points and PointsNeeded drive the chest bar. PointsPerHelp is added locally after each help.
	/// PointsReceivedFromFriends is moved into the running total as soon as it is read.
	/// </summary>
	private int Points = 0;
	private int PointsReceivedFromFriends = 0;
	private int PointsPerHelp = 0;
	private int PointsNeeded = 0;

	/// <summary>
	/// Summed across friends replies and cleared when the popup shows; the flag limits the popup to
	/// once per visit, because EntryAction resets it.
	/// </summary>
	private int TotalPointsReceivedFromFriends = 0;
	private bool HasShowedPointsFromFriendsPopup = false;

	private const string CHEST_BAR = "Image/Image (1)";

	public static CommunityGameState Instance {
		get {
			// The as cast gives null if the COMMUNITY entry is missing or is not this type.
			return GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.COMMUNITY) as CommunityGameState;
		}
	}

	public override GameStateEnum GetName() {
		return GameStateEnum.COMMUNITY;
	}

	public override bool EntryAction() {
		UIManager.Instance.EnableObject("CommunityScreen", true);
		SoundManager.Instance.SetBackgroundMusic(SoundManager.Instance.Menu_Music);
		SoundManager.Instance.PauseBackground(false);
		UIManager.Instance.EnableObject("MainMenuCommunity", false);
		UIManager.Instance.ToggleCanvasGroup("CommunityScreen", true);
		FriendListHolder.gameObject.SetActive(true);
		RecommendationsListHolder.gameObject.SetActive(true);
		UIManager.Instance.SetCanvasText("ChestDescriptionText", TextManager.GetText("ChestDescriptionText"));

		// Reset so that this visit refills suggestions from the next friends reply and can show
		// the points popup again.
		HasFilledSuggestions = false;
		HasShowedPointsFromFriendsPopup = false;
		FetchFriendList();

		return true;
	}

	private void OnSubmitSearch(string searchString){
		// Set before the request, so a friends reply that lands later will not replace the search
		// results.
		HasFilledSuggestions = true;
		ServerCommunication.Instance.SearchPlayers(searchString, OnReceivedSearchedPlayers);
	}

	private InputField GetSearchInputField() {
		return UIManager.Instance.GetComponent<InputField>("PlayerSearchInputField");
	}

	private void OnReceivedSearchedPlayers(WWW www, int handle) {
		// A failed or empty reply is ignored and the current list stays as it is.
		if (www.error == null && www.text != string.Empty){
			var json = JSON.Parse(www.text).AsObject;
			var playersHolder = UIManager.Instance.GetComponent<Transform>("RecommendationsList");

			LootUtility.ClearHolder(playersHolder);

			// No state is forced here, so each player keeps whatever state GetPlayersFromJSON
			// settles on.
			var players = GetPlayersFromJSON(json["players"].AsArray);

			PopulateFriendsHolder(playersHolder, players);
		}
	}

	public void FetchFriendList(){
		ServerCommunication.Instance.GetFriends(OnReceivedFriends);
	}

	private void OnReceivedFriends(WWW www, int handle){
		if (www.error == null && www.text != string.Empty) {
			var json = JSON.Parse (www.text).AsObject;

			var friends = GetPlayersFromJSON (json ["friends"].AsArray, FriendState.FRIEND);
			var suggestions = GetPlayersFromJSON (json ["suggestions"].AsArray, FriendState.NOT_FRIEND);
			var incoming = GetPlayersFromJSON (json ["incoming"].AsArray, FriendState.INCOMING_REQUEST);
			var pending = GetPlayersFromJSON (json ["pending"].AsArray, FriendState.OUTGOING_REQUEST);

			// The incoming-request count is passed to GameLogic on every refresh.
			GameLogic.Instance.SetNumberOfIncomingFriendRequests(incoming.Count);

			GetPointsFromJSON(json);

			// Example: a reply with 20 after an earlier 15 in the same visit leaves the total at
			// 35 until the popup shows it.
			if(PointsReceivedFromFriends > 0){
				TotalPointsReceivedFromFriends += PointsReceivedFromFriends;
				PointsReceivedFromFriends = 0;
			}

			RedrawFriendsList(incoming, pending, friends, suggestions);
			UpdateChest();
		}
	}

	/// <summary>
	/// On success, the friend's next help time is read from the reply's nextHelp field as Unix
	/// time. PointsPerHelp from the last friends reply is added without a new fetch.
	/// </summary>
	public void OnHelpedFriend(Friend friend, WWW www, int handle){
		if (www.error == null && www.text != string.Empty) {
			var json = JSON.Parse (www.text).AsObject;

			if(json != null){
				if(json["nextHelp"] != null){
					friend.SetTimeToNextHelp(long.Parse(json["nextHelp"].Value).FromUnixTime());
				}
			}

			Points += PointsPerHelp;
			UpdateChest();
		}
	}

	/// <summary>
	/// The friend list is always rebuilt in the order incoming, friends, pending. The
	/// recommendations list is filled only if nothing has filled it earlier in this visit.
	/// </summary>
	private void RedrawFriendsList(List<Friend> incoming, List<Friend> pending, List<Friend> friends, List<Friend> suggestions) {
		LootUtility.ClearHolder(FriendListHolder);

		PopulateFriendsHolder(FriendListHolder, incoming);
		PopulateFriendsHolder(FriendListHolder, friends);
		PopulateFriendsHolder(FriendListHolder, pending);

		if(!HasFilledSuggestions){
			HasFilledSuggestions = true;
			LootUtility.ClearHolder(RecommendationsListHolder);
			PopulateFriendsHolder(RecommendationsListHolder, suggestions);
		}

		FriendsCountText.text = string.Format(TextManager.GetText("FriendsCount"), friends.Count, 50);
	}

	/// <summary>
	/// Appends one list item per friend without clearing; callers clear the holder first when they
	/// want a fresh list.
	/// </summary>
	private void PopulateFriendsHolder(Transform holder, List<Friend> friends){
		for (var i = 0; i < friends.Count; i++) {
			var friend = friends [i];
			var go = ResourceManager.Instance.SpawnResource ("Prefabs/UI/MainMenu/CommunityScreen/FriendListItem");

			if (go) {
				go.transform.SetParent (holder, false);
				var friendListItemScript = go.GetComponent<FriendListItemScript> ();

				if (friendListItemScript) {
					friendListItemScript.InitObject (friend);
				}

				var color = new Color ();
				// childCount already includes the new item, so the first item (count 1) gets the
				// first colour and the rows alternate after that.
				if (holder.childCount % 2 != 0) {
					ColorUtility.TryParseHtmlString ("#13433F", out color);
				} else {
					ColorUtility.TryParseHtmlString ("#1A3431", out color);
				}

				UIManager.Instance.SetImageColor (go, color);
			}
		}
	}

	/// <summary>
	/// Builds Friend objects from a JSON array and passes each through FriendManager.AddFriend,
	/// keeping the object it returns. A given state is set before that call, and afterwards any
	/// player still without a state is marked NOT_FRIEND. An empty array gives an empty list.
	/// </summary>
	public static List<Friend> GetPlayersFromJSON(JSONArray array, FriendState? state = null){
		var players = new List<Friend>();

		for (var i = 0; i < array.Count; i++) {
			var friend = Friend.FromJSON(array [i].AsObject);

			if(state != null){
				friend.SetState(state.Value);
			}

			friend = FriendManager.Instance.AddFriend(friend);

			if(friend.State == null){
				friend.SetState(FriendState.NOT_FRIEND);
			}

			players.Add(friend);
		}

		return players;
	}

	/// <summary>
	/// Each field is updated only when the reply contains it, so a missing field keeps its previous
	/// value.
	/// </summary>
	private void GetPointsFromJSON(JSONClass json){
		if(json["points"] != null){
			Points = json["points"].AsInt;
		}

		if(json["pointsReceivedFromFriends"] != null){
			PointsReceivedFromFriends = json["pointsReceivedFromFriends"].AsInt;
		}

		if(json["pointsPerHelp"] != null){
			PointsPerHelp = json["pointsPerHelp"].AsInt;
		}

		if(json["pointsNeeded"] != null){
			PointsNeeded = json["pointsNeeded"].AsInt;
		}
	}

	private void UpdateChest() {
		// Example: 30 of 120 points shows 30/120 text, a quarter-filled bar and a disabled button.
		// Once Points reaches PointsNeeded, including 0 of 0, the button is enabled and the bar is
		// full.
		if(Points < PointsNeeded){
			UIManager.Instance.GetComponent<Button>("FriendChestHolder").interactable = false;
			UIManager.Instance.SetCanvasText("ChestPointsText", string.Format(TextManager.GetText("ChestPointsText"), Points, PointsNeeded));
			UIManager.Instance.SetCanvasBarFill(CHEST_BAR, Points / (float) PointsNeeded);
		} else {
			UIManager.Instance.GetComponent<Button>("FriendChestHolder").interactable = true;
			UIManager.Instance.SetCanvasText("ChestPointsText", TextManager.GetText("ChestPointsTextUnlocked"));
			UIManager.Instance.SetCanvasBarFill(CHEST_BAR, 1f);
		}
	}

	/// <summary>
	/// Points are zeroed locally only after the server confirms the reset; on an error a dialog is
	/// shown and nothing is drawn.
	/// </summary>
	public void OnClickedChest(){
		ServerCommunication.Instance.SendResetPoints((WWW www, int handle) => {
			if (www.error == null) {
				Points = 0;
				UpdateChest();
				// Loot is drawn before the save is scheduled. The chest state is given the state
				// that is current at this moment as the one to return to.
				var loot = SocialChestContent.DrawAndCollect();
				GameLogic.Instance.ScheduleSaveGame();
				ChestGameState.Instance.Init(loot, GameLogic.Instance.GameStateManager.CurrentState, ChestType.RARE);
				// One callback switches to the CHEST state; the other opens the result dialog for
				// the same loot and refetches the friend list so the points refresh.
				GameLogic.Instance.LoadScene("ChestScene", true, () => {
					GameLogic.Instance.SetState(GameStateEnum.CHEST);
				}, () => {
					MainMenuLogic.Instance.OpenLotteryResultDialog(loot);
					FetchFriendList();
				});
			} else {
				GenericDialogs.ShowGenericOKDialog(TextManager.GetText("OpeningChestFailed"), string.Empty);
			}
		});
	}

	public override bool LoopAction() {
		// Polled on every update; it shows the accumulated friend points at most once per visit.
		if(TotalPointsReceivedFromFriends > 0 && !HasShowedPointsFromFriendsPopup){
			HasShowedPointsFromFriendsPopup = true;
			GenericDialogs.ShowGenericOKDialog(string.Format(TextManager.GetText("PointsReceivedFromFriends"), TotalPointsReceivedFromFriends), string.Empty);
			TotalPointsReceivedFromFriends = 0;
		}
		return true;
	}

	public override bool ExitAction() {
		// Undoes the UI changes made by EntryAction and enables the main menu community object
		// again.
		FriendListHolder.gameObject.SetActive(false);
		RecommendationsListHolder.gameObject.SetActive(false);
		UIManager.Instance.EnableObject("MainMenuCommunity", true);
		UIManager.Instance.ToggleCanvasGroup("CommunityScreen", false);
		UIManager.Instance.EnableObject("CommunityScreen", false);
		return true;
	}

	public override void GetRequiredAssetBundles (RequiredAssetBundles result) {
		GameLogic.Instance.LoadSoundAssetBundles (result);
	}

	/// <summary>
	/// Read by LateEntryAction, so global chat is shown on this screen.
	/// </summary>
	public override bool HasGlobalChat() {
		return true;
	}
}
