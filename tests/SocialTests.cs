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
        var json = "{\"id\":\"" + id + "\",\"v\":\"t\",\"g\":\"t\",\"t\":\"" + type + "\",\"s1\":" + s1 + "}";
        using (var c = new HttpClient())
        {
            var r = c.PostAsync(TestGame.Server.Address, new FormUrlEncodedContent(new Dictionary<string, string> { ["json"] = json })).Result;
            return ((int)r.StatusCode, JsonNode.Parse(r.Content.ReadAsStringAsync().Result));
        }
    }

    internal static string NewName(string p) => p + Guid.NewGuid().ToString("N").Substring(0, 8);

    // A returning player (tutorial done through the game's own code) in MISSIONS, optionally with a chosen name.
    internal static void StartReturning()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        MissionManager.Instance.GetProgress("World", DifficultyTier.NORMAL).Update(0, 1);
        GameLogic.Instance.SaveGame();
        TestGame.RunFor(1);
        TestGame.StartIn(GameStateEnum.MISSIONS, true);
    }

    static void Click(string button) => UIManager.Instance.Find(button).GetComponent<Button>().onClick.Invoke();

    static void EnterName(string name) => UIManager.Instance.GetComponent<InputField>("EnterTextInputField").text = name;

    // A main menu button of a social screen, the first time: a name chosen in the enter-name dialog.
    internal static void EnterSocial(string button)
    {
        MainMenuLogic.Instance.OnMainMenuButtonClick(button);
        EnterName(NewName("M"));
        Click("EnterTextDialogConfirm");
    }

    [Fact]
    public void J12_SocialName()
    {
        StartReturning();
        var taken = NewName("T");
        Assert.Equal(200, Send("other-" + taken, "CreateUserName", "{\"name\":\"" + taken + "\"}").Item1);
        MainMenuLogic.Instance.OnMainMenuButtonClick("Community");
        Assert.True(UIManager.Instance.Find("EnterTextDialog").activeInHierarchy);
        EnterName(taken);
        Click("EnterTextDialogConfirm");
        Assert.True(TestGame.RunUntil(() => UIManager.Instance.GetComponent<Text>("GenericDialogDescription").text == TextManager.GetText("NameTaken"), 5));
        Assert.True(UIManager.Instance.Find("GenericDialog").activeInHierarchy);
        Assert.False(PlayerPrefs.HasKey("ChosenName"));
        Click("GenericDialogCenterConfirm");
        Assert.True(UIManager.Instance.Find("EnterTextDialog").activeInHierarchy);
        var mine = NewName("M");
        EnterName(mine);
        Click("EnterTextDialogConfirm");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.COMMUNITY, 5));
        Assert.Equal(mine, PlayerPrefs.GetString("ChosenName"));
        TestGame.StartIn(GameStateEnum.MISSIONS, true);
        MainMenuLogic.Instance.OnMainMenuButtonClick("Chat");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.CHAT, 5));
    }

    static T F<T>(object o, string n) => (T)o.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    // The community list row showing that player (the row's buttons are the prefab's inspector fields).
    static FriendListItemScript Row(string guuid) => UnityEngine.Object.FindObjectsOfType<FriendListItemScript>().LastOrDefault(r => F<Friend>(r, "Friend").Guuid == guuid);

    static string Me => PlayerPrefs.GetString("ID");

    [Fact]
    public void J13_CommunityAndFriends()
    {
        var other = NewName("F");
        Send(other, "CreateUserName", "{\"name\":\"" + other + "\"}");
        StartReturning();
        EnterSocial("Community");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.COMMUNITY, 5));
        UIManager.Instance.GetComponent<InputField>("PlayerSearchInputField").onEndEdit.Invoke(other);
        Assert.True(TestGame.RunUntil(() => Row(other) != null, 5));
        Assert.Equal(FriendState.NOT_FRIEND, F<Friend>(Row(other), "Friend").State);
        F<Button>(Row(other), "AcceptButton").onClick.Invoke();
        Assert.True(TestGame.RunUntil(() => F<Friend>(Row(other), "Friend").State == FriendState.OUTGOING_REQUEST, 5));
        Assert.Equal(200, Send(other, "AcceptPlayer", "{\"guuid\":\"" + Me + "\"}").Item1);
        CommunityGameState.Instance.FetchFriendList();
        Assert.True(TestGame.RunUntil(() => F<Friend>(Row(other), "Friend").State == FriendState.FRIEND, 5));
        F<Button>(Row(other), "AcceptButton").onClick.Invoke();
        Assert.True(TestGame.RunUntil(() => F<Friend>(Row(other), "Friend").TimeToNextHelp > GameLogic.Instance.GetTimeOnServer(), 5));
        Assert.False(F<Button>(Row(other), "AcceptButton").interactable);
        var now = TestGame.Server.Now;
        try
        {
            for (int i = 1; i <= 9; i++) { var t = now().AddHours(4 * i + 1); TestGame.Server.Now = () => t; Assert.Equal(200, Send(other, "HelpFriend", "{\"guuid\":\"" + Me + "\"}").Item1); }
        }
        finally { TestGame.Server.Now = now; }
        F<Button>(Row(other), "FullButton").onClick.Invoke();
        UIManager.Instance.GetComponent<Button>("FriendDialogDelete").onClick.Invoke();
        UIManager.Instance.GetComponent<Button>("GenericDialogConfirm").onClick.Invoke();
        Assert.True(TestGame.RunUntil(() => F<Friend>(Row(other), "Friend").State == FriendState.NOT_FRIEND, 5));
        Assert.Equal(0, Send(other, "GetFriends").Item2["friends"].AsArray().Count);
        Assert.True(UIManager.Instance.GetComponent<Button>("FriendChestHolder").interactable);
        int gold = Player.Instance.GetResource(ResourceType.GOLD) + Player.Instance.GetResource(ResourceType.RED) + Player.Instance.GetResource(ResourceType.GREEN) + Player.Instance.GetResource(ResourceType.YELLOW) + Player.Instance.GetResource(ResourceType.ORICHALCUM);
        MainMenuLogic.Instance.OnCommunityObjectClick("Chest");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.CHEST, 5));
        Assert.True(Player.Instance.GetResource(ResourceType.GOLD) + Player.Instance.GetResource(ResourceType.RED) + Player.Instance.GetResource(ResourceType.GREEN) + Player.Instance.GetResource(ResourceType.YELLOW) + Player.Instance.GetResource(ResourceType.ORICHALCUM) > gold);
        Assert.Equal(0, Send(Me, "GetFriends").Item2["points"].GetValue<int>());
    }
}
