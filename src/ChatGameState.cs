/*
 * Drives the chat screen: a general tab, a friends tab, a left-hand friend list fetched from the
 * server, and one ChatWindow that shows either general messages or direct messages with the
 * selected friend. The constructor wires the UI once and leaves the screen hidden with no tab
 * open. EntryAction shows the screen, reloads messages and opens the requested tab; LoopAction
 * then appends new messages every frame and refreshes the new-direct-message badge on a timer. Tab
 * changes go through SetTab, which runs ExitTab for the old tab and then EnterTab for the new one,
 * while ChatFriend decides where typed lines are sent and whether the input field shows on the
 * friends tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DorneFen.Social;
using SimpleJSON;

public class ChatGameState : GameState
{
    /// <summary>
    /// Tab currently open. NONE means no tab is open, which holds from construction and after every
    /// exit until the next entry.
    /// </summary>
    private ChatTab Tab = ChatTab.NONE;
    /// <summary>
    /// Tab to open on the next entry. EntryAction resets it to GENERAL afterwards, so a
    /// SetInitialTab call affects only one visit.
    /// </summary>
    private ChatTab InitialTab = ChatTab.GENERAL;

    private List<Friend> Friends = new List<Friend>(); // Everyone with a friend state
    /// <summary>
    /// Maps a friend's Guuid to the list row spawned for it, so the selection highlight can be
    /// switched without a rebuild. It is cleared and refilled on every redraw.
    /// </summary>
    private Dictionary<string, ChatFriendListItemScript> GuuidToFriendListItemScript = new Dictionary<string, ChatFriendListItemScript>();

    private Text FriendsCountText;

    private Transform FriendListHolder; // The holder of all friends in the Friend List below the tabs (in general chat, this is every "friend" with friendstate, in Friends only friends are shown)

    private InputField InputField;
    private ChatWindow ChatWindow;

    /// <summary>
    /// Friend whose direct messages are shown and who receives lines typed on the friends tab; null
    /// means nobody is selected.
    /// </summary>
    private Friend ChatFriend = null;

    public ChatGameState(GameStateManager manager)
        : base(manager)
    {
        this.FriendListHolder = UIManager.Instance.GetComponent<Transform>("ChatScreen/Image/FriendsLeft/Left/Background/Scroll View/Viewport/FriendList");
        this.FriendsCountText = UIManager.Instance.GetComponent<Text>("ChatScreen/Image/FriendsLeft/Left/FriendsCount");

        // The friend list stays hidden until EnterTab enables it for a tab.
        UIManager.Instance.EnableObject(this.FriendListHolder.gameObject, false);

        this.InputField = UIManager.Instance.GetComponent<InputField>("ChatScreen/Image/Right/ChatInputField");
        this.ChatWindow = new ChatWindow(null,
                                         UIManager.Instance.GetComponent<ScrollRect>("ChatScreen/Image/Right/Scroll View"),
                                         UIManager.Instance.GetComponent<RectTransform>("ChatScreen/Image/Right/Scroll View/Viewport/ChatList"),
                                         null,
                                         50);

        // OnSubmitChat runs at every end of editing, including when the field just loses focus;
        // SubmitChat drops lines that are empty after tag stripping.
        GetInputField().onEndEdit.AddListener(OnSubmitChat);

        // With Tab already NONE, ExitTab has nothing to do, and EnterTab(NONE) resets both tab
        // buttons to their unselected look.
        SetTab(ChatTab.NONE);
        UIManager.Instance.EnableObject("ChatScreen", false);
    }

    // ChatGameState Instance
    public static ChatGameState Instance
    {
        get
        {
            return GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.CHAT) as ChatGameState;
        }
    }

    // Get Name
    public override GameStateEnum GetName()
    {
        return GameStateEnum.CHAT;
    }

    public void SetInitialTab(ChatTab tab)
    {
        this.InitialTab = tab;
    }

    // Entry action
    public override bool EntryAction()
    {
        UIManager.Instance.EnableObject("MainMenuChat", false);

        UIManager.Instance.EnableObject("ChatScreen", true);
        UIManager.Instance.ToggleCanvasGroup("ChatScreen", true);

        // Tab is still NONE here after a previous exit, so this load falls through to general
        // messages; opening a tab just below loads again for that tab.
        UpdateChat(false);

        SetTab(this.InitialTab);

        // Default back to general chat
        SetInitialTab(ChatTab.GENERAL);

        // Hit server anyway to make sure we have correct friend list
        FetchFriendList();

        UpdateDisplayedNewDirectMessages();

        return true;
    }

    public override bool LoopAction()
    {
        UpdateChat(true);

        // The badge refresh runs only on ticks where GameLogic.Periodic returns true, not on every
        // frame.
        if (GameLogic.Periodic(0.5f, 0.2f))
        {
            UpdateDisplayedNewDirectMessages();
        }

        return true;
    }

    private void UpdateDisplayedNewDirectMessages()
    {
        // Being on the friends tab counts as having seen direct messages, so the flag is cleared
        // first and the badge stays hidden while that tab is open.
        if (this.Tab == ChatTab.FRIENDS)
        {
            ChatManager.Instance.HasNewDirectMessages = false;
        }

        if (ChatManager.Instance.HasNewDirectMessages)
        {
            UIManager.Instance.EnableObject("FriendsTabSelected/NewContent", true);
            // The badge always reads "1", however many direct messages have arrived.
            UIManager.Instance.SetCanvasText("FriendsTabSelected/NewContent/NewContentText", "1");
        }
        else
        {
            UIManager.Instance.EnableObject("FriendsTabSelected/NewContent", false);
        }
    }

    // Exit action
    public override bool ExitAction()
    {
        // SetTab(NONE) runs ExitTab for the open tab, hiding the friend list if the friends tab
        // was open, and resets both tab buttons.
        SetTab(ChatTab.NONE);
        
        UIManager.Instance.EnableObject("MainMenuChat", true);

        UIManager.Instance.ToggleCanvasGroup("ChatScreen", false);

        UIManager.Instance.EnableObject("ChatScreen", false);

        return true;
    }

    // Sets tab, exits current tab and enters new tab
    private void SetTab(ChatTab newTab)
    {
        // ExitTab runs before Tab changes, so it closes the tab being left rather than the new
        // one.
        ExitTab(this.Tab);

        this.Tab = newTab;

        EnterTab(this.Tab);
    }

    /// <summary>
    /// Entering NONE only resets the tab buttons; the input field and friend list keep whatever
    /// state they had.
    /// </summary>
    private void EnterTab(ChatTab tab)
    {
        switch(tab)
        {
            case ChatTab.NONE:
                {
                    // Close everything
                    UIManager.Instance.EnableObject("FriendsTabSelected", false);
                    UIManager.Instance.EnableObject("FriendsTab", true);

                    UIManager.Instance.EnableObject("GeneralTabSelected", false);
                    UIManager.Instance.EnableObject("GeneralTab", true);
                }
                break;
            case ChatTab.GENERAL:
                {
                    // Tab is already GENERAL when this runs, so the window is cleared and filled
                    // with general messages.
                    UpdateChat(false);

                    UIManager.Instance.EnableObject("GeneralTabSelected", true);
                    UIManager.Instance.EnableObject("GeneralTab", false);

                    this.GetInputField().gameObject.SetActive(true);

                    // Enable friend list holder
                    UIManager.Instance.EnableObject(this.FriendListHolder.gameObject, true);

                    LayoutRebuilder.MarkLayoutForRebuild(UIManager.Instance.GetComponent<RectTransform>("FriendsLeft/Left/Scroll View"));
                }
                break;
            case ChatTab.FRIENDS:
                {
                    // If the currently selected chat friend's friendstate changed to something unfriendly, remove them from selection
                    if (this.ChatFriend != null && this.ChatFriend.State != FriendState.FRIEND)
                    {
                        SetChatFriend(null);
                    }

                    // Hide inputfield if no friend is selected
                    this.GetInputField().gameObject.SetActive(this.ChatFriend != null);

                    UpdateChat(false);

                    UIManager.Instance.EnableObject("FriendsTabSelected", true);
                    UIManager.Instance.EnableObject("FriendsTab", false);

                    // Enable friend list holder
                    UIManager.Instance.EnableObject(this.FriendListHolder.gameObject, true);

                    LayoutRebuilder.MarkLayoutForRebuild(UIManager.Instance.GetComponent<RectTransform>("FriendsLeft/Left/Scroll View"));

                    // Opening the friends tab marks direct messages as seen, matching what
                    // UpdateDisplayedNewDirectMessages does while this tab stays open.
                    ChatManager.Instance.HasNewDirectMessages = false;
                }
                break;
        }
    }

    private void ExitTab(ChatTab tab)
    {
        switch(tab)
        {
            // Leaving the general tab keeps the friend list visible; only leaving the friends tab
            // hides it.
            case ChatTab.GENERAL:
                {
                    UIManager.Instance.EnableObject("GeneralTabSelected", false);
                    UIManager.Instance.EnableObject("GeneralTab", true);
                }
                break;
            case ChatTab.FRIENDS:
                {
                    // Disable friend list holder
                    UIManager.Instance.EnableObject(this.FriendListHolder.gameObject, false);

                    UIManager.Instance.EnableObject("FriendsTabSelected", false);
                    UIManager.Instance.EnableObject("FriendsTab", true);
                }
                break;
        }
    }

    // Friend list
    public void FetchFriendList()
    {
        // The request completes later; OnReceivedFriends handles the response.
        ServerCommunication.Instance.GetFriends(OnReceivedFriends);
    }

    private void OnReceivedFriends(WWW www, int handle)
    {
        // On a request error or an empty body the current list and rows are left unchanged.
        if (www.error == null && www.text != string.Empty)
        {
            JSONClass json = JSON.Parse(www.text).AsObject;

            // Only the "friends" array is read, each entry marked FRIEND, and the result replaces
            // the whole stored list.
            this.Friends = CommunityGameState.GetPlayersFromJSON(json["friends"].AsArray, FriendState.FRIEND);

            RedrawFriendsList(this.Friends);
        }
    }

    private void RedrawFriendsList(List<Friend> friends)
    {
        LootUtility.ClearHolder(this.FriendListHolder);
        PopulateFriendsHolder(this.FriendListHolder, friends);

        // The format string receives the friend count and the constant 50; with 12 friends the
        // arguments are 12 and 50.
        this.FriendsCountText.text = string.Format(TextManager.GetText("FriendsCount"), friends.Count, 50);
    }

    // Takes a list of heroes and turns them into ChatFriendListItems
    private void PopulateFriendsHolder(Transform holder, List<Friend> friends)
    {
        // Cleared first because ClearHolder has just removed the old rows, so entries for them
        // must not remain.
        GuuidToFriendListItemScript.Clear();

        // With no friend selected this is null, so normally no row is drawn as selected.
        string chatFriendGuuid = this.ChatFriend != null ? this.ChatFriend.Guuid : null;

        for (int f = 0; f < friends.Count; f++)
        {
            Friend friend = friends[f];

            GameObject chatFriendListItem = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/ChatScreen/ChatFriendListItem");

            if (chatFriendListItem)
            {
                chatFriendListItem.transform.SetParent(holder, false);

                ChatFriendListItemScript script = chatFriendListItem.GetComponent<ChatFriendListItemScript>();
                if (script)
                {   
                    script.InitObject(friend, (friend.Guuid == chatFriendGuuid));
                    Color color = new Color();
                    // The selected row gets the highlight colour, and the others alternate two
                    // shades by list index. Because f counts every friend, including ones whose
                    // row failed to spawn, the shading follows position in the list.
                    if(chatFriendGuuid == friend.Guuid)
                    {
                        ColorUtility.TryParseHtmlString("#40B3AF", out color);
                    }
                    else
                    {
                        if(f % 2 == 0)
                        {
                            ColorUtility.TryParseHtmlString("#13433F", out color);
                        }
                        else
                        {
                            ColorUtility.TryParseHtmlString("#1A3431", out color);
                        }
                    }
                    UIManager.Instance.SetImageColor(chatFriendListItem, color);
                    // Indexer assignment means that when two friends share a Guuid, the later row
                    // is the one kept.
                    GuuidToFriendListItemScript[friend.Guuid] = script;
                }
            }
        }
    }

    public void OnClickedFriend(Friend friend)
    {
        // For a non-null friend SetChatFriend already switches to the friends tab, so this reload
        // runs after the one in EnterTab. For null it only runs if the friends tab was already
        // open.
        SetChatFriend(friend);

        if (this.Tab == ChatTab.FRIENDS)
        {
            UpdateChat(false);
        }
    }

    /// <summary>
    /// Moves the selection highlight from the old row to the new one via the Guuid map, switches to
    /// the friends tab when a friend is given, updates the input field, and always redraws the list
    /// so row colours follow the new selection.
    /// </summary>
    private void SetChatFriend(Friend friend)
    {
        // Deselect the previous friend, if any
        ChatFriendListItemScript script;
        // The old friend's row may be gone from the map after a redraw; in that case there is
        // nothing to unhighlight.
        if (this.ChatFriend != null && GuuidToFriendListItemScript.TryGetValue(this.ChatFriend.Guuid, out script))
        {
            script.SetSelected(false);
        }

        // Assigned before SetTab, so EnterTab already sees the new friend: it keeps the selection,
        // shows the input field and loads that friend's messages.
        this.ChatFriend = friend;

        // Select the new friend, if any
        if (this.ChatFriend != null)
        {
            if (GuuidToFriendListItemScript.TryGetValue(friend.Guuid, out script))
            {
                script.SetSelected(true);
            }

            // Runs even when the friends tab is already open, so ExitTab and EnterTab both run
            // again and messages are reloaded.
            SetTab(ChatTab.FRIENDS);

            this.GetInputField().gameObject.SetActive(true);
        }
        // If no friend is selected, and we're in Friends tab, they'll need to pick one before typing
        else if (this.Tab == ChatTab.FRIENDS)
        {
            this.GetInputField().gameObject.SetActive(false);
        }

        // If this was the last direct friend, we probably just removed our friendship. Update the list
        RedrawFriendsList(this.Friends);
    }

    public void OnClickedFriendsTab()
    {
        SetTab(ChatTab.FRIENDS);
    }

    public void OnClickedGeneralTab()
    {
        // The tab changes before the friend is cleared, so SetChatFriend(null) leaves the input
        // field visible; it hides the field only on the friends tab.
        SetTab(ChatTab.GENERAL);

        SetChatFriend(null);
    }

    private void OnSubmitChat(string originalLine)
    {
        // SubmitChat runs only through the callback passed to Account.EnterSocial, with the typed
        // line captured by the lambda.
        Account.EnterSocial(() => { SubmitChat(originalLine); }, null);
    }

    private void SubmitChat(string originalLine)
    {
        InputField inputField = GetInputField();
        // The field is cleared before the line is checked, so even text that is not sent is
        // discarded.
        inputField.text = string.Empty;

        // A line made only of tags becomes empty after stripping and is dropped.
        string line = ChatManager.StripTags(originalLine);

        if (line != string.Empty)
        {
            bool sentMessage = true;
            // On the friends tab with a friend selected the line goes as a direct message, and on
            // the general tab it goes to group "1". In any other case, such as the friends tab
            // with nobody selected, nothing is sent.
            if (this.Tab == ChatTab.FRIENDS && this.ChatFriend != null)
            {
                ServerCommunication.Instance.SendDirectMessage(this.ChatFriend.Guuid, line);
            }
            else if (this.Tab == ChatTab.GENERAL)
            {
                ServerCommunication.Instance.SendGroupMessage("1", line);
            }
            else
            {
                sentMessage = false;
            }

            if (sentMessage)
            {
                // A sent line is shown at once as a temporary line; every UpdateChat call removes
                // temporary lines after inserting fetched ones.
                this.ChatWindow.InsertTemporaryChatLine(line);

                // Scroll to bottom so user can see the sent message
                this.ChatWindow.ScrollToBottom();
            }
        }
    }

    private InputField GetInputField()
    {
        return this.InputField;
    }

    /// <summary>
    /// With newOnly false the window is cleared and refilled with up to 100 lines; with true, as in
    /// LoopAction, only new lines are appended. Any tab other than FRIENDS, NONE included, reads
    /// general messages. The friends tab with no friend selected yields an empty list, so a full
    /// reload leaves the window empty.
    /// </summary>
    private void UpdateChat(bool newOnly)
    {
        if (!newOnly)
        {
            ClearChat();
        }

        List<ChatMessage> chatLines = new List<ChatMessage>();

        if (this.Tab == ChatTab.FRIENDS)
        {
            if (this.ChatFriend != null)
            {
                chatLines = ChatManager.Instance.GetDirectMessages(this.ChatFriend.Guuid, newOnly, 100);
            }
        }
        else
        {
            chatLines = ChatManager.Instance.GetMixedMessages(ChatFilter.GENERAL, newOnly, 100, false);
        }

        this.ChatWindow.InsertChatLines(chatLines);
        this.ChatWindow.RemoveTemporaryChatlines();

        // The null check covers the manager returning null; the view scrolls to the bottom only
        // when lines were actually added.
        if (chatLines != null && chatLines.Count > 0)
        {
            MainMenuLogic.Instance.ScrollToBottom(this.ChatWindow);
        }
    }

    private void ClearChat()
    {
        this.ChatWindow.Clear();
    }
}
