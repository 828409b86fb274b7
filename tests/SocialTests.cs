/*
 * Drives the community, chat and arena screens end to end against the in-process test server,
 * while a second player is played through raw HTTP requests. Send posts a form field named json
 * holding the id, request type and s1 payload, and returns the status code with the parsed reply.
 * The client side is worked through UIManager lookups, direct onClick invocations and
 * MainMenuLogic handlers, with TestGame.RunUntil stepping frames until the expected state appears.
 * Social screens ask for a name on first entry, which EnterSocial and ChooseName fill with a
 * random one. Several helpers are internal so SocialRuleTests can reuse them.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
    // A second player's side: its own request to the server stand-in; gives the status and the reply.
    internal static (int, JsonNode) Send(string id, string type, string s1 = "{}")
    {
        // Built by concatenation, so s1 must already be JSON text and id and type must hold no
        // quotes; v and g are fixed as t, unlike StartTests.Ask, which sends the client's version
        // and game name.
        var json = "{\"id\":\"" + id + "\",\"v\":\"t\",\"g\":\"t\",\"t\":\"" + type + "\",\"s1\":" + s1 + "}";
        using (var c = new HttpClient())
        {
            // Blocks on Result until the reply arrives; a body that is not JSON makes
            // JsonNode.Parse throw.
            var r = c.PostAsync(TestGame.Server.Address, new FormUrlEncodedContent(new Dictionary<string, string> { ["json"] = json })).Result;
            return ((int)r.StatusCode, JsonNode.Parse(r.Content.ReadAsStringAsync().Result));
        }
    }

    /// <summary>
    /// The prefix plus the first 8 hex digits of a new GUID, so with "M" a name is M followed by 8
    /// hex characters, and collisions between tests sharing one server are unlikely.
    /// </summary>
    internal static string NewName(string p) => p + Guid.NewGuid().ToString("N").Substring(0, 8);


    /// <summary>
    /// Fires the button's click listeners directly, whether or not the button is interactable.
    /// </summary>
    static void Click(string button) => UIManager.Instance.Find(button).GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Only sets the text; the dialog reads it when confirm is clicked.
    /// </summary>
    static void EnterName(string name) => UIManager.Instance.GetComponent<InputField>("EnterTextInputField").text = name;

    // A main menu button of a social screen, the first time: a name chosen in the enter-name dialog.
    internal static void EnterSocial(string button)
    {
        MainMenuLogic.Instance.OnMainMenuButtonClick(button);
        // The name dialog is expected to be open right after the click, with no frames stepped in
        // between.
        ChooseName();
    }

    /// <summary>
    /// Confirms a fresh random name; callers wait for the resulting state themselves.
    /// </summary>
    internal static void ChooseName()
    {
        EnterName(NewName("M"));
        Click("EnterTextDialogConfirm");
    }

    [Fact]
    public void ChosenSocialNameMustBeFreeAndOpensCommunityAndChat()
    {
        TestGame.StartReturning();
        var taken = NewName("T");
        // The other player claims the name first, so the client's request for it must be refused.
        Assert.Equal(200, Send("other-" + taken, "CreateUserName", "{\"name\":\"" + taken + "\"}").Item1);
        // The first visit to Community opens the name dialog at once instead of entering the
        // screen.
        MainMenuLogic.Instance.OnMainMenuButtonClick("Community");
        Assert.True(UIManager.Instance.Find("EnterTextDialog").activeInHierarchy);
        EnterName(taken);
        Click("EnterTextDialogConfirm");
        // A refusal shows the NameTaken text in the generic dialog, and no ChosenName is stored.
        Assert.True(TestGame.RunUntil(() => UIManager.Instance.GetComponent<Text>("GenericDialogDescription").text == TextManager.GetText("NameTaken"), 5));
        Assert.True(UIManager.Instance.Find("GenericDialog").activeInHierarchy);
        Assert.False(PlayerPrefs.HasKey("ChosenName"));
        // Confirming the error returns to the name dialog for another try.
        Click("GenericDialogCenterConfirm");
        Assert.True(UIManager.Instance.Find("EnterTextDialog").activeInHierarchy);
        var mine = NewName("M");
        EnterName(mine);
        Click("EnterTextDialogConfirm");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.COMMUNITY, 5));
        // A free name moves the game into COMMUNITY and is saved under ChosenName.
        Assert.Equal(mine, PlayerPrefs.GetString("ChosenName"));
        // A restart with the same player shows that the saved name holds: Chat opens straight into
        // CHAT without asking again.
        TestGame.StartIn(GameStateEnum.MISSIONS, true);
        MainMenuLogic.Instance.OnMainMenuButtonClick("Chat");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.CHAT, 5));
    }

    internal static T PrivateField<T>(object o, string n) => (T)o.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    // The community list row showing that player (the row's buttons are the prefab's inspector fields).
    static FriendListItemScript Row(string guuid) => UnityEngine.Object.FindObjectsOfType<FriendListItemScript>().LastOrDefault(r => PrivateField<Friend>(r, "Friend").Guuid == guuid);

    /// <summary>
    /// The player's own id from PlayerPrefs, used as its guuid in the other player's requests.
    /// </summary>
    static string Me => PlayerPrefs.GetString("ID");

    [Fact]
    public void CommunityFindsRequestsHelpsAndRemovesFriendsAndOpensFriendChest()
    {
        var other = NewName("F");
        // Registers the second player under a name so the search can find it; the status is not
        // checked here.
        Send(other, "CreateUserName", "{\"name\":\"" + other + "\"}");
        TestGame.StartReturning();
        EnterSocial("Community");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.COMMUNITY, 5));
        // Ending the edit runs the search as if the user had submitted the field.
        UIManager.Instance.GetComponent<InputField>("PlayerSearchInputField").onEndEdit.Invoke(other);
        Assert.True(TestGame.RunUntil(() => Row(other) != null, 5));
        Assert.Equal(FriendState.NOT_FRIEND, PrivateField<Friend>(Row(other), "Friend").State);
        // On a NOT_FRIEND row the AcceptButton sends a friend request, which moves the row to
        // OUTGOING_REQUEST.
        PrivateField<Button>(Row(other), "AcceptButton").onClick.Invoke();
        Assert.True(TestGame.RunUntil(() => PrivateField<Friend>(Row(other), "Friend").State == FriendState.OUTGOING_REQUEST, 5));
        // The other player accepts on its side; the client sees it only after FetchFriendList
        // refreshes the list.
        Assert.Equal(200, Send(other, "AcceptPlayer", "{\"guuid\":\"" + Me + "\"}").Item1);
        CommunityGameState.Instance.FetchFriendList();
        Assert.True(TestGame.RunUntil(() => PrivateField<Friend>(Row(other), "Friend").State == FriendState.FRIEND, 5));
        // On a FRIEND row the same button helps the friend, which sets TimeToNextHelp later than
        // server time and leaves the button not interactable.
        PrivateField<Button>(Row(other), "AcceptButton").onClick.Invoke();
        Assert.True(TestGame.RunUntil(() => PrivateField<Friend>(Row(other), "Friend").TimeToNextHelp > GameLogic.Instance.GetTimeOnServer(), 5));
        TestGame.RunFor(1);
        Assert.False(PrivateField<Button>(Row(other), "AcceptButton").interactable);
        var now = TestGame.Server.Now;
        try
        {
            // The other player helps back nine times, with the clock set 5, 9, … 37 hours after
            // the saved time, four hours apart; each must answer 200, and these helps are what
            // make the friend chest interactable later.
            for (int i = 1; i <= 9; i++) { var t = now().AddHours(4 * i + 1); TestGame.Server.Now = () => t; Assert.Equal(200, Send(other, "HelpFriend", "{\"guuid\":\"" + Me + "\"}").Item1); }
        }
        finally { TestGame.Server.Now = now; }
        // FullButton opens the friend dialog; delete, then confirm, removes the friendship, and
        // the other player's GetFriends list becomes empty.
        PrivateField<Button>(Row(other), "FullButton").onClick.Invoke();
        UIManager.Instance.GetComponent<Button>("FriendDialogDelete").onClick.Invoke();
        UIManager.Instance.GetComponent<Button>("GenericDialogConfirm").onClick.Invoke();
        Assert.True(TestGame.RunUntil(() => PrivateField<Friend>(Row(other), "Friend").State == FriendState.NOT_FRIEND, 5));
        Assert.Equal(0, Send(other, "GetFriends").Item2["friends"].AsArray().Count);
        Assert.True(TestGame.RunUntil(() => UIManager.Instance.GetComponent<Button>("FriendChestHolder").interactable, 5));
        // Sums five resource kinds, so a rise in any of them counts as a chest reward.
        Func<int> resources = () => new[] { ResourceType.GOLD, ResourceType.RED, ResourceType.GREEN, ResourceType.YELLOW, ResourceType.ORICHALCUM }.Sum(Player.Instance.GetResource);
        int before = resources();
        MainMenuLogic.Instance.OnCommunityObjectClick("Chest");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.CHEST, 5));
        Assert.True(resources() > before);
        // Opening the chest spends the friend points, which the server reports as 0.
        Assert.Equal(0, Send(Me, "GetFriends").Item2["points"].GetValue<int>());
    }

    // The texts of the chat lines shown under that list.
    static List<string> Lines(string list) => UIManager.Instance.GetComponent<RectTransform>(list).Cast<Transform>().Select(t => t.GetComponentInChildren<Text>().text).ToList();

    [Fact]
    public void ChatSendsAndShowsGroupAndDirectMessages()
    {
        var other = NewName("C");
        Send(other, "CreateUserName", "{\"name\":\"" + other + "\"}");
        TestGame.StartReturning();
        EnterSocial("Chat");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.CHAT, 5));
        // The input text holds bold tags, but the stored m field must equal the plain text.
        UIManager.Instance.GetComponent<InputField>("ChatScreen/Image/Right/ChatInputField").onEndEdit.Invoke("hi <b>" + other + "</b>");
        // Fetches the group's messages as the other player and takes the last one from this
        // player; it is null until that message arrives.
        Func<JsonNode> mine = () => Send(other, "ChatGetMessages", "{\"selection\":{\"n\":100,\"startIndex\":0}}").Item2["groups"][0]["messages"].AsArray().LastOrDefault(m => m["from"]["guuid"].GetValue<string>() == Me);
        Assert.True(TestGame.RunUntil(() => mine() != null, 5));
        Assert.Equal(("hi " + other, PlayerPrefs.GetString("ChosenName")), (mine()["m"].GetValue<string>(), mine()["from"]["name"].GetValue<string>()));
        Send(other, "ChatSendGroupMessage", "{\"groupId\":\"1\",\"message\":\"yo\"}");
        // Incoming lines show the sender's name in bold tags; ten seconds covers the client's chat
        // polling.
        Assert.True(TestGame.RunUntil(() => Lines("ChatScreen/Image/Right/Scroll View/Viewport/ChatList").Contains("<b>" + other + "</b>: yo"), 10));
        // The new-content icon stays hidden while the chat screen is open.
        Assert.False(UIManager.Instance.Find("NewContentIconChat").activeSelf);
        Send(other, "ChatSendDirectMessage", "{\"targetGuuid\":\"" + Me + "\",\"message\":\"psst\"}");
        MainMenuLogic.Instance.OnChatScreenObjectInteraction("CloseChat");
        // After the chat closes, the direct message raises the new-content icon and appears in the
        // Chat content list.
        Assert.True(TestGame.RunUntil(() => UIManager.Instance.Find("NewContentIconChat").activeSelf, 10));
        Assert.Contains("<b>" + other + "</b>: psst", Lines("Chat/Scroll View/Viewport/Content"));
    }

    internal static void EnterFirstArena()
    {
        MainMenuLogic.Instance.OnMainMenuButtonClick("Arena");
        Assert.True(TestGame.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ArenaListItemScript>().Length > 0, 5));
        // Clicks the row with the lowest Arena id, passing a null pointer event.
        UnityEngine.Object.FindObjectsOfType<ArenaListItemScript>().OrderBy(i => PrivateField<Arena>(i, "Arena").Id).First().OnPointerClick(null);
    }

    // The arena's "Battle" button, then the preparation dialog's auto party and fight.
    static void ArenaBattle()
    {
        MainMenuLogic.Instance.OnArenaObjectClick("Battle");
        TestGame.RunFor(1); // the arena's scenery loads, then the preparation dialog opens
        // Auto fills the party before the fight button is pressed.
        MainMenuLogic.Instance.OnPreparationObjectClick("Auto");
        Click("PreparationDialog/FightButton");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.BATTLE, 5));
    }

    // The server's clock stopped an hour into this arena cycle's battle phase (restore Server.Now after).
    internal static void InBattlePhase()
    {
        // Counts whole cycles since the Unix epoch by integer division: with a 10000 s cycle and
        // 25000 s elapsed, cycle is 2, so the clock stops at 20000 + 3600 s.
        long cycle = (long)(DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds / GameServer.Server.ArenaCycle;
        var battlePhase = DateTime.UnixEpoch.AddSeconds(cycle * GameServer.Server.ArenaCycle + 3600);
        // The lambda returns the same DateTime on every call, so server time stands still until
        // Now is restored.
        TestGame.Server.Now = () => battlePhase;
    }

    /// <summary>
    /// This player's own arena entry, requested from the server as this player.
    /// </summary>
    static JsonNode MyArenaEntry() => Send(Me, "GetArenaInfo", "{\"arenaId\":" + ArenaGameState.Instance.GetArenaId() + "}").Item2["arena"]["player"];

    [Fact]
    public void ArenaBattlesSpendTokensScorePointsAndPayRewards()
    {
        var now = TestGame.Server.Now;
        InBattlePhase();
        try
        {
            TestGame.StartReturning();
            EnterFirstArena();
            ChooseName();
            Assert.True(TestGame.RunUntil(() => ArenaGameState.Instance.GetArenaId() != 0, 5));
            // A first entry starts with 0 points and a full MaxTokens of tokens.
            Assert.Equal(0, MyArenaEntry()["points"].GetValue<int>());
            int tokens = TokenManager.Instance.GetCurrentToken();
            Assert.Equal(GameServer.Server.MaxTokens, tokens);
            ArenaBattle();
            // Starting a battle spends one token.
            Assert.Equal(tokens - 1, TokenManager.Instance.GetCurrentToken());
            // Agent alone falls to the arena's waves; the defeat sends FinishArenaBattle, whose answer the results show.
            Assert.True(TestGame.Fight(() => UIManager.Instance.GetComponent<Text>("ArenaResultsTitle").text != ""));
            Assert.True(UIManager.Instance.Find("BattleLostDialog").activeSelf);
            // The lost battle leaves points at 0 and the multiplier at 1.
            Assert.Equal((0, 1), (MyArenaEntry()["points"].GetValue<int>(), MyArenaEntry()["multiplier"].GetValue<int>()));
            BattleLogic.Instance.ToWorldMapAndFleeButtonClick(UIManager.Instance.Find("BattleLostDialog"));
            Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.ARENA, 5));
            // The loop runs tokens - 1 times because one token is already spent; fleeing lands in
            // MISSIONS, so each pass reopens the arena.
            for (int i = 1; i < tokens; i++)
            {
                ArenaBattle();
                BattleLogic.Instance.ConfirmFleeMissionButtonClick(UIManager.Instance.Find("ConfirmFleeDialog"));
                Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.MISSIONS, 5));
                MainMenuLogic.Instance.OnMainMenuButtonClick("Arena");
            }
            Assert.Equal(0, TokenManager.Instance.GetCurrentToken());
            // With no tokens left, the fight is refused: the game stays in ARENA and shows
            // NotEnoughEnergyForArenaMission.
            MainMenuLogic.Instance.OnArenaObjectClick("Battle");
            TestGame.RunFor(1);
            MainMenuLogic.Instance.OnPreparationObjectClick("Auto");
            Click("PreparationDialog/FightButton");
            TestGame.RunFor(1);
            Assert.Equal((GameStateEnum.ARENA, TextManager.GetText("NotEnoughEnergyForArenaMission")), (TestGame.State, UIManager.Instance.GetComponent<Text>("GenericDialogDescription").text));

            // The frozen clock moves a minute into the reward phase, and the game restarts with
            // the same player.
            var rewardPhase = ArenaManager.Instance.GetArena(ArenaGameState.Instance.GetArenaId()).RewardPhaseStart.AddSeconds(60);
            TestGame.Server.Now = () => rewardPhase;
            TestGame.StartIn(GameStateEnum.MISSIONS, true);
            int gold = Player.Instance.GetResource(ResourceType.GOLD);
            EnterFirstArena();
            Assert.True(TestGame.RunUntil(() => ArenaGameState.Instance.GetArenaId() != 0, 5));
            // In the reward phase, Battle triggers reward collection, which the server records as
            // rewards_collected 1.
            MainMenuLogic.Instance.OnArenaObjectClick("Battle");
            Assert.True(TestGame.RunUntil(() => MyArenaEntry()["rewards_collected"].GetValue<int>() == 1, 5));
            TestGame.RunFor(1);
            Assert.True(Player.Instance.GetResource(ResourceType.GOLD) > gold); // the gold of its rank, among the other tests' players
        }
        finally { TestGame.Server.Now = now; }
    }
}
