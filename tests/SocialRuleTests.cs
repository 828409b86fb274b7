/*
 * Checks social rules of the game client against the in-process test server. The rules covered are
 * the chat cursor following the server's message index, arena reward tiers by rank and points and
 * what collecting them pays, removal of markup tags from chat text, and FriendManager's merging of
 * friend records by player id. The chat and arena tests start a returning player through TestGame,
 * borrow SocialTests helpers to act as a second player or enter the arena, and step frames until a
 * condition holds. The arena test pins the server clock inside a battle phase and restores it in a
 * finally block.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialRuleTests
{
    /// <summary>
    /// Reads a non-public instance field by reflection; if the name does not match a field,
    /// GetField returns null and the call throws, so names must match the script exactly.
    /// </summary>
    static T PrivateField<T>(object o, string n) => (T)o.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    /// <summary>
    /// Counts GENERAL-filter messages whose text equals the string exactly, so a message delivered
    /// twice by overlapping polls counts as 2.
    /// </summary>
    static int Count(string text) => ChatManager.Instance.GetMixedMessages(ChatFilter.GENERAL, false, 0).Count(m => m.text == text);

    [Fact]
    public void ChatCursorFollowsTheServerAcrossPolls()
    {
        TestGame.StartReturning();
        // A fresh random name keeps these message texts unique, so messages other tests left in
        // the shared group cannot match.
        var other = SocialTests.NewName("R");
        SocialTests.Send(other, "ChatSendGroupMessage", "{\"groupId\":\"1\",\"message\":\"one " + other + "\"}");
        // The message is sent as the other player; waiting up to ten seconds lets the client's own
        // chat polling fetch it.
        Assert.True(TestGame.RunUntil(() => Count("one " + other) == 1, 10));
        SocialTests.Send(other, "ChatSendGroupMessage", "{\"groupId\":\"1\",\"message\":\"two " + other + "\"}");
        Assert.True(TestGame.RunUntil(() => Count("two " + other) == 1, 10));
        TestGame.RunFor(10); // more polls bring neither message again
        // The other player's ChatGetMessages reply carries lastIndex; the client's ChatCursor must
        // equal it while each message still appears once, so the cursor moved past both.
        int next = SocialTests.Send(other, "ChatGetMessages", "{\"selection\":{\"n\":100,\"startIndex\":0}}").Item2["lastIndex"].GetValue<int>();
        Assert.Equal((1, 1, next), (Count("one " + other), Count("two " + other), ChatManager.Instance.ChatCursor));
    }

    [Fact]
    public void ArenaRewardTiersByRankAndPoints()
    {
        // Saves the server clock function so the finally block can put it back after InBattlePhase
        // freezes time.
        var now = TestGame.Server.Now;
        SocialTests.InBattlePhase();
        try
        {
            TestGame.StartReturning();
            SocialTests.EnterFirstArena();
            SocialTests.ChooseName();
            // GetArenaId stays 0 until the arena screen has joined an arena.
            Assert.True(TestGame.RunUntil(() => ArenaGameState.Instance.GetArenaId() != 0, 5));
        }
        finally { TestGame.Server.Now = now; }
        var rewards = ArenaManager.Instance.GetArena(ArenaGameState.Instance.GetArenaId()).Rewards;
        int tier; System.Collections.Generic.List<LootItem> loot;
        // Per the asserts, rank 2 reports tier 3 with tier 1 as the next, and rank 51, past the
        // last row (# 50), reports tier 0 with no loot.
        rewards.GetCurrentRankRewards(2, out tier, out loot);
        Assert.Equal(3, tier);
        rewards.GetNextRankRewards(2, out tier, out loot);
        Assert.Equal(1, tier);
        rewards.GetCurrentRankRewards(51, out tier, out loot);
        Assert.Equal((0, 0), (tier, loot.Count));
        // Points tiers are thresholds: 99 is below the lowest and gives -1, 100 reaches the 100
        // tier, and the next one up is 300.
        rewards.GetCurrentPointsRewards(99, out tier, out loot);
        Assert.Equal(-1, tier);
        rewards.GetCurrentPointsRewards(100, out tier, out loot);
        Assert.Equal(100, tier);
        rewards.GetNextPointsRewards(100, out tier, out loot);
        Assert.Equal(300, tier);
        // rank 3 and the 100 and 300 points tiers: 2000 + 500 gold, 5 red
        var total = rewards.GetTotalRewards(3, 300);
        // Collecting the totals must add exactly 2500 gold and 5 red to what the player already
        // held.
        int before = Player.Instance.GetResource(ResourceType.GOLD), red = Player.Instance.GetResource(ResourceType.RED);
        total.ForEach(l => l.Collect());
        Assert.Equal((before + 2500, red + 5), (Player.Instance.GetResource(ResourceType.GOLD), Player.Instance.GetResource(ResourceType.RED)));

        // the rewards dialog marks the tiers reached: rank 3's row, and the 100+ row at 100 points
        ArenaDialogs.ShowAllRewards(rewards, 100, 3);
        // A tenth of a second of frames lets the dialog build its rows before they are read.
        TestGame.RunFor(0.1f);
        // Rank rows run best first, and only the reached row is wrapped in a color tag.
        Assert.Equal(new[] { "# 1", "<color=#00ff00># 3</color>", "# 10", "# 50" }, Rows());
        // The points tab rebuilds the same content list, highest threshold first.
        MainMenuLogic.Instance.OnArenaObjectClick("Tab Points");
        TestGame.RunFor(0.1f);
        Assert.Equal(new[] { "600+", "300+", "<color=#00ff00>100+</color>" }, Rows());
    }

    /// <summary>
    /// Reads each row's private label text; the Where drops children whose GameObject converts to
    /// false, which Unity does for destroyed objects.
    /// </summary>
    static string[] Rows() => UIManager.Instance.GetComponent<Transform>("AllArenaRewardsContent").Cast<Transform>()
        .Where(t => t.gameObject).Select(t => PrivateField<Text>(t.GetComponent<ArenaRewardListItemScript>(), "LabelText").text).ToArray();

    [Fact]
    public void StripTagsRemovesMarkupOnly()
    {
        // Tags and their attribute values are removed while the text between them stays, and an
        // unclosed size tag still goes.
        Assert.Equal("hi red x", ChatManager.StripTags("<b>hi</b> <color=#f00>red</color> <size=90>x"));
        // A lone less-than sign that forms no tag is kept.
        Assert.Equal("a < b", ChatManager.StripTags("a < b"));
    }

    [Fact]
    public void AddFriendKeepsOneObjectPerPlayerAndMergesWhatIsKnown()
    {
        var manager = new FriendManager();
        var first = new Friend("g1", "Ann", null);
        first.SetState(FriendState.FRIEND);
        // A player not yet known is stored as the very object passed in.
        Assert.Same(first, manager.AddFriend(first));
        var help = new DateTime(2030, 1, 1);
        // The same guuid returns the stored object, updated with the newer name and help time; its
        // FRIEND state stays because this record sets no state.
        Assert.Same(first, manager.AddFriend(new Friend("g1", "Anna", help)));
        Assert.Equal(("Anna", FriendState.FRIEND, help), (first.Name, first.State.Value, first.TimeToNextHelp.Value));
        var incoming = new Friend("g1", "Anna", null);
        incoming.SetState(FriendState.INCOMING_REQUEST);
        // A record with a state but a null help time changes the state and keeps the known help
        // time.
        manager.AddFriend(incoming);
        Assert.Equal((FriendState.INCOMING_REQUEST, help), (first.State.Value, first.TimeToNextHelp.Value));
        // A different guuid gets its own object.
        Assert.NotSame(first, manager.AddFriend(new Friend("g2", "Bob", null)));
    }
}
