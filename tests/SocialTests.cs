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
    internal static void StartReturning(string name = null)
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        MissionManager.Instance.GetProgress("World", DifficultyTier.NORMAL).Update(0, 1);
        GameLogic.Instance.SaveGame();
        TestGame.RunFor(1);
        TestGame.StartIn(GameStateEnum.MISSIONS, true);
        if (name != null) { EnterName(name); }
    }

    static void Click(string button) => UIManager.Instance.Find(button).GetComponent<Button>().onClick.Invoke();

    static void EnterName(string name)
    {
        UIManager.Instance.GetComponent<InputField>("EnterTextInputField").text = name;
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
}
