/*
 * Runs the main menu's user interface. Button callbacks pass a space-separated string whose first
 * token picks the action, and most handlers play a click sound, change the GameLogic state or call
 * a screen's logic, then send an analytics event. Dialogs open and close through OpenDialog and
 * CloseDialog, which share a list of open dialog names so that the "DialogWindows" container is
 * hidden once the last one closes. A chat window is built in Start and refreshed every frame while
 * it is visible. Its visibility depends on whether the current game state has global chat and on a
 * counter that DisallowChat raises and AllowChat lowers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DorneFen.Social;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MainMenuLogic : MonoBehaviour
{
    // PRIVATES
    private List<string> OpenedDialogs = new List<string>();
    /// <summary>
    /// Set by OpenShopDialog and used by PurchaseItem, so a purchase applies to the item of the
    /// most recently opened shop dialog.
    /// </summary>
    private ShopItem SelectedShopItem;
    /// <summary>
    /// Rows spawned by OpenGemShopDialog, kept so the next call can destroy them before it builds
    /// the list again.
    /// </summary>
    private List<GameObject> GemItems = new List<GameObject>();
    /// <summary>
    /// Built in Start; MinimizeChatWindow, UpdateChat and the other chat helpers need it to exist
    /// first.
    /// </summary>
    private ChatWindow ChatWindow;
    /// <summary>
    /// Starts true, so Update refreshes chat from the first frame until UpdateChatVisibility finds
    /// a reason to hide it.
    /// </summary>
    private bool IsShowingGlobalChat = true;
    private bool ChatWindowIsMinimized = false;
    private bool GameStateShowsChat = false;
    /// <summary>
    /// Raised by DisallowChat and lowered by AllowChat; chat can show only while it is zero, so
    /// calls must come in matched pairs.
    /// </summary>
    private int ChatIsSuppressedCount = 0;

    // SINGLETON
    private static MainMenuLogic Inst = null;
    /// <summary>
    /// Finds the component in the scene on first use and caches it.
    /// </summary>
    public static MainMenuLogic Instance
    {
        get
        {
            // Unity's overloaded null check is also true for a destroyed object, so a stale
            // reference after a scene reload causes a fresh lookup.
            if (!Inst)
            {
                Inst = FindObjectOfType(typeof(MainMenuLogic)) as MainMenuLogic;
            }

            return Inst;
        }
    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Must run before MinimizeChatWindow below, which uses ChatWindow to set the line limit
        // and reload messages.
        ChatWindow = new ChatWindow(
            UIManager.Instance.GetComponent<CanvasGroup>("Chat"),
            UIManager.Instance.GetComponent<ScrollRect>("Chat/Scroll View"),
            UIManager.Instance.GetComponent<RectTransform>("Chat/Scroll View/Viewport/Content"),
            UIManager.Instance.GetComponent<ChatWindowScript>("Chat/Scroll View"),
            ChatWindowHolderModeEnum.STREAM // main menu ONLY handles stream mode
        );
        // InputField.onEndEdit also fires when the field loses focus, so OnSubmitChat can receive
        // unfinished or empty text; SubmitChat drops lines that are empty after tag stripping.
        GetInputField().onEndEdit.AddListener(new UnityAction<string>(OnSubmitChat));
        // Chat starts minimized, and this also does the first full load of messages.
        MinimizeChatWindow();

        // Every child of "DialogWindows" is disabled first, then the container itself, so no
        // dialog shows until OpenDialog enables both again.
        DisableAllDialogs();
        UIManager.Instance.EnableObject("DialogWindows", false);
    }

    private void DisableAllDialogs()
    {
        Transform dialogWindows = UIManager.Instance.GetComponent<Transform>("DialogWindows");
        foreach (Transform child in dialogWindows)
        {
            if (child != null && child.gameObject != null)
            {
                UIManager.Instance.EnableObject(child.gameObject, false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Fetches only new messages on each frame while chat is visible; full reloads happen when
        // the window is minimized or maximized.
        if (IsShowingGlobalChat)
        {
            UpdateChat(true);
        }

        // The direct-message check runs only on frames where GameLogic.Periodic returns true for
        // these arguments, not on every frame.
        if (GameLogic.Periodic(0.5f, 0.2f))
        {
            // The chat badge is hidden while the chat state is active, and it shows the fixed text
            // "1" rather than a count of messages.
            if (GameLogic.Instance.GameState != GameStateEnum.CHAT && ChatManager.Instance.HasNewDirectMessages)
            {
                UIManager.Instance.EnableObject("NewContentIconChat", true);
                UIManager.Instance.SetCanvasText("NewContentIconChat/NewContentText", "1");
            }
            else
            {
                UIManager.Instance.EnableObject("NewContentIconChat", false);
            }
        }
    }

    /// <summary>
    /// Event handler with the standard sender and EventArgs signature; it reads the count from
    /// GameLogic rather than from the arguments, e.g. 3 pending requests show a badge with "3" and
    /// 0 hides it.
    /// </summary>
    public void OnNumberOfIncomingFriendRequestsChanged(object sender, EventArgs args)
    {
        if (GameLogic.Instance.NumberOfIncomingFriendRequests > 0)
        {
            UIManager.Instance.EnableObject("NewContentIconCommunity", true);
            UIManager.Instance.SetCanvasText("NewContentIconCommunity/NewContentText", GameLogic.Instance.NumberOfIncomingFriendRequests.ToString());
        }
        else
        {
            UIManager.Instance.EnableObject("NewContentIconCommunity", false);
        }
    }

    public void OnMainMenuButtonClick(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");

        // Only the first token picks the action; the full string is still sent to analytics below.
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            case "Home":
                GameLogic.Instance.SetState(GameStateEnum.HOME);
                break;
            case "Missions":
                GameLogic.Instance.SetState(GameStateEnum.MISSIONS);
                break;
            case "Heroes":
                GameLogic.Instance.SetState(GameStateEnum.HEROES);
                break;
            case "Party":
                GameLogic.Instance.SetState(GameStateEnum.PARTY);
                break;
            case "Community":
                // Community and Chat pass through Account.EnterSocial, and the state change runs
                // only when it invokes this callback; null is passed as the second argument.
                UnityAction actionForSocial = delegate
                {
                    GameLogic.Instance.SetState(GameStateEnum.COMMUNITY);
                };
                Account.EnterSocial(actionForSocial, null);
                break;
            case "Chat":
                UnityAction actionForChat = delegate
                {
                    GameLogic.Instance.SetState(GameStateEnum.CHAT);
                };
                Account.EnterSocial(actionForChat, null);
                break;
            case "Arena":
                GameLogic.Instance.SetState(GameStateEnum.ARENA);
                break;
            case "Shop":
                GameLogic.Instance.SetState(GameStateEnum.SHOP);
                break;
        }
        // Sent after the switch for every click, including values that match no case.
        Analytics.Instance.GenericSendEvent("ButtonClick", "MainMenuBottom", value, 0);
    }

    /// <summary>
    /// With only a default branch, every pointer-down sends a "ButtonDown" event whatever the token
    /// is.
    /// </summary>
    public void OnMainMenuButtonPointerDown(string value)
    {
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            default:
                Analytics.Instance.GenericSendEvent("ButtonDown", "MainMenuBottom", value, 0);
                break;
        }
    }
    public void OnMainMenuButtonPointerUp(string value)
    {
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            // Releasing the Community button hides the "ComingSoon" group.
            case "Community":
                UIManager.Instance.ToggleCanvasGroup("ComingSoon", false);
                break;
        }
    }

    public void OnHomeScreenObjectClick(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            case "Settings":
                GameLogic.Instance.SetState(GameStateEnum.SETTINGS);
                break;
            case "Hero":
                GameLogic.Instance.SetState(GameStateEnum.PARTY);
                break;
            // A Banner click changes nothing apart from the click sound and the analytics event
            // below.
            case "Banner":
                break;
            case "Announcements":
                GameLogic.Instance.SetState(GameStateEnum.ANNOUNCEMENTS);
                break;
        }
        Analytics.Instance.GenericSendEvent("ButtonClick", "HomeScreen", value, 0);
    }

    /// <summary>
    /// Runs as the OK callback of the reset confirmation in OnSettingsScreenObjectInteraction.
    /// GameLogic's own reset runs first, then the static Reset methods of UIManager and GameLogic,
    /// and only then is build index 0 reloaded, so the reloaded scene starts from cleared state.
    /// </summary>
    void ResetGame()
    {
        GameLogic.Instance.ResetGame();

        UIManager.Reset();
        GameLogic.Reset();

        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void OnChangeMissionDifficulty(Dropdown dropdown)
    {
        // Dropdown indices 0, 1 and 2 map to the three tiers in order; any other index is ignored.
        switch (dropdown.value)
        {
            case 0:
                MissionsGameState.Instance.SetDifficulty(DifficultyTier.NORMAL);
                break;
            case 1:
                MissionsGameState.Instance.SetDifficulty(DifficultyTier.HARD);
                break;
            case 2:
                MissionsGameState.Instance.SetDifficulty(DifficultyTier.VERY_HARD);
                break;
        }
    }

    public void OnMissionsScreenObjectClick(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            case "Battle":
                // "Battle 3" parses 3 and starts that mission. A missing or non-numeric second
                // token does nothing, and battles send no analytics event here.
                if (splits.Length >= 2)
                {
                    int missionLevel = 0;
                    if (int.TryParse(splits[1], out missionLevel))
                    {
                        MissionsGameState.Instance.OnClickedBattle(missionLevel);
                    }
                }
                break;
            case "CloseMissionInfo":
                Analytics.Instance.GenericSendEvent("ButtonClick", "MissionsScreen", value, 0);
                // Both close actions hide the info panel; CloseMissionList also hides the list.
                UIManager.Instance.ToggleCanvasGroup("MissionInfoHolder", false);
                break;
            case "CloseMissionList":
                Analytics.Instance.GenericSendEvent("ButtonClick", "MissionsScreen", value, 0);
                UIManager.Instance.ToggleCanvasGroup("MissionInfoHolder", false);
                MissionsGameState.Instance.HideMissionList();
                break;
            case "Info":
                if (splits.Length >= 2)
                {
                    int missionLevel = 0;
                    if (int.TryParse(splits[1], out missionLevel))
                    {
                        // The event is sent only when the level parses, e.g. "Info 7" logs and
                        // opens info for level 7, while "Info x" does neither.
                        Analytics.Instance.GenericSendEvent("ButtonClick", "MissionsScreen", value, 0);
                        MissionsGameState.Instance.OnClickedInfo(missionLevel);
                    }
                }
                break;
            case "SetDifficulty":
                if (splits.Length >= 2)
                {
                    // Token values are case-sensitive: "Hard" matches but "hard" does nothing.
                    string difficultyString = splits[1];
                    switch (difficultyString)
                    {
                        case "Normal":
                            MissionsGameState.Instance.SetDifficulty(DifficultyTier.NORMAL);
                            break;
                        case "Hard":
                            MissionsGameState.Instance.SetDifficulty(DifficultyTier.HARD);
                            break;
                        case "VeryHard":
                            MissionsGameState.Instance.SetDifficulty(DifficultyTier.VERY_HARD);
                            break;
                    }
                }
                break;
        }
    }

    public void OnArenaObjectClick(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        // Unlike the handlers that split their input, this compares the whole string, so tab cases
        // include the space, as in "Tab Rank".
        switch (value)
        {
            // "CloseArenas" leaves the arena screen for missions, while "CloseArena" re-enters the
            // arena state.
            case "CloseArenas":
                GameLogic.Instance.SetState(GameStateEnum.MISSIONS);
                break;
            case "CloseArena":
                GameLogic.Instance.SetState(GameStateEnum.ARENA);
                break;
            case "Battle":
                ArenaGameState.Instance.OnClickedBattle();
                break;
            case "ShowRewards":
                ArenaGameState.Instance.OnClickedShowRewards();
                break;
            case "CloseRewards":
                ArenaDialogs.HideAllRewards();
                break;
            case "Tab Rank":
                ArenaDialogs.LoadRankTab();
                break;
            case "Tab Points":
                ArenaDialogs.LoadPointsTab();
                break;
        }
    }

    public void OnCommunityObjectClick(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        switch (value)
        {
            case "Chest":
                CommunityGameState.Instance.OnClickedChest();
                break;
            case "CloseSocial":
                GameLogic.Instance.SetState(GameStateEnum.MISSIONS);
                break;
        }
    }

    public void OnShopObjectClick(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        switch (value)
        {
            case "CloseLotteryResult":
                // The chest screen is told the result dialog closed only while it is the active
                // state; the dialog itself is closed in every case.
                if (GameLogic.Instance.GameState == GameStateEnum.CHEST)
                {
                    ChestGameState.Instance.OnCloseLotteryResult();
                }
                CloseDialog("LotteryResultDialog");
                break;
            case "CloseShop":
                GameLogic.Instance.SetState(GameStateEnum.MISSIONS);
                break;
        }
    }

    public void OnPreparationObjectClick(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        // Several cases below read further tokens with int.Parse, so they expect numbers after the
        // action token, e.g. "Ability 1 2".
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            case "Auto":
                Player.Instance.AutoCompleteParty();
                PreparationDialogs.LoadHeroInfo();
                break;
            case "RemoveAll":
                Player.Instance.RemoveAll();
                PreparationDialogs.LoadHeroInfo();
                break;
            case "Hero":
                // "Hero 2" opens hero selection for party slot 2.
                int clickedSlot = int.Parse(splits[1]);
                PreparationDialogs.LoadHeroesInSelection(clickedSlot);
                break;

            case "HeroInfo":
                clickedSlot = int.Parse(splits[1]);
                // The slot indexes the current party directly; the info dialog opens only for a
                // present hero whose unlock status is not EMPTY.
                Hero hero = Player.Instance.GetCurrentParty()[clickedSlot];
                if (hero != null && hero.GetUnlockStatus() != UnlockStatus.EMPTY)
                {
                    HeroDialogs.ShowHeroInfo(hero);
                }
                break;
            case "Weapon":
                int weaponIndex = int.Parse(splits[1]);
                PreparationDialogs.LoadWeaponsInSelection(weaponIndex);
                break;
            case "Ability":
                int heroSlot = int.Parse(splits[1]);
                int abilityIndex = int.Parse(splits[2]);
                // Both numbers are passed through: hero slot first, then ability index.
                PreparationDialogs.LoadAbilitiesInSelection(heroSlot, abilityIndex);
                break;
            case "CloseSelectItem":
                // Refreshes the hero info, closes the selection dialog (which also re-allows chat)
                // and closes both upgrade confirmations, whether or not they are open.
                PreparationDialogs.LoadHeroInfo();
                CloseSelectItemDialog(UIManager.Instance.Find("SelectItemDialog"));
                CloseDialog(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog"));
                CloseDialog(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog"));
                break;
            case "FightDisabledReason":
                // Shows the reason by setting the group's alpha only; nothing here sets it back.
                UIManager.Instance.Find("FightButtonReason").GetComponent<CanvasGroup>().alpha = 1;
                break;
            case "Close":
                PreparationDialogs.HidePreparationDialog();
                break;
        }
        Analytics.Instance.GenericSendEvent("ButtonClick", "PreparationScreen", value, 0);
    }
    /// <summary>
    /// Plays only the click sound and takes no other action.
    /// </summary>
    public void OnDungeonScreenObjectClick(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
    }

    public void OnPartyScreenObjectClick(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            case "CloseAbilityUpgradeDialog":
                CloseDialog(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog"));
                break;
            case "CloseEquipmentUpgradeDialog":
                CloseDialog(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog"));
                break;
            // Party actions go to the PARTY game state object found through the state manager,
            // cast to PartyGameState.
            case "Destroy":
                ((PartyGameState)GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.PARTY)).Destroy();
                break;
            case "DestroyEquipment":
                // The confirmation closes before the destroy runs, so the dialog is already gone
                // if the destroy opens further UI.
                CloseDialog(UIManager.Instance.Find("ConfirmEquipmentDestroyDialog"));
                ((PartyGameState)GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.PARTY)).DestroyEquipment();
                break;
            case "SwitchTab":
                // Tab switches are ignored unless PARTY is the current state.
                if (GameLogic.Instance.GameStateManager.CurrentState == GameStateEnum.PARTY)
                {
                    string tab = splits[1];
                    switch (tab)
                    {
                        case "Weapons":
                            ((PartyGameState)GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.PARTY)).SwitchTab(PartyTabEnum.WEAPON, true, true);
                            break;
                        case "Abilities":
                            ((PartyGameState)GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.PARTY)).SwitchTab(PartyTabEnum.ABILITY, true, true);
                            break;
                    }
                }
                break;
            case "Upgrade":
                ((PartyGameState)GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.PARTY)).Upgrade();
                break;
            case "UpgradeAbility":
                // Each confirmed Upgrade or Use action closes its confirmation dialog first, then
                // calls the matching dialog logic.
                CloseDialog(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog"));
                AbilityDialogs.OnUpgradeClick();
                break;
            case "UpgradeEquipment":
                CloseDialog(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog"));
                EquipmentDialogs.OnUpgradeClick();
                break;
            case "UseAbility":
                CloseDialog(UIManager.Instance.Find("ConfirmAbilityUpgradeDialog"));
                AbilityDialogs.OnUseClick();
                break;
            case "UseEquipment":
                CloseDialog(UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog"));
                EquipmentDialogs.OnUseClick();
                break;
        }
        Analytics.Instance.GenericSendEvent("ButtonClick", "PartyScreen", value, 0);
    }

    public void OnChatScreenObjectInteraction(string value)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            case "Tab":
                // "Tab General" and "Tab Friends" switch tabs; a bare "Tab" or an unknown tab name
                // does nothing.
                if (splits.Length >= 2)
                {
                    string tab = splits[1];
                    switch (tab)
                    {
                        case "General":
                            ChatGameState.Instance.OnClickedGeneralTab();
                            break;
                        case "Friends":
                            ChatGameState.Instance.OnClickedFriendsTab();
                            break;
                    }
                }
                break;
            case "CloseChat":
                GameLogic.Instance.SetState(GameStateEnum.MISSIONS);
                break;
        }
    }

    public void OnSettingsScreenObjectInteraction(string value)
    {
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            case "Accept":
                // Only Accept plays the click sound; the effects slider plays its own sample
                // instead.
                SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
                GameLogic.Instance.SetState(GameStateEnum.MISSIONS);
                break;
            case "Music":
                GameObject sliderGO = UIManager.Instance.Find("MusicSlider");
                if (sliderGO)
                {
                    Slider slider = sliderGO.GetComponent<Slider>();
                    if (slider)
                    {
                        // The stored and applied music volume is the slider value times 0.2, e.g.
                        // a slider at 1.0 gives 0.2 and one at 0.5 gives 0.1.
                        float volume = slider.value * 0.2f;
                        PlayerPrefs.SetFloat("MusicVolume", volume);
                        // PlayerPrefs.Save writes to disk on each slider change, so the value
                        // survives a crash.
                        PlayerPrefs.Save();
                        SoundManager.Instance.SetBackgroundVolume(volume);
                    }
                }
                break;
            case "SoundEffects":
                sliderGO = UIManager.Instance.Find("SoundEffectsSlider");
                if (sliderGO)
                {
                    Slider slider = sliderGO.GetComponent<Slider>();
                    if (slider)
                    {
                        // Stored unscaled, unlike music; the sample is played at the world origin,
                        // which gives immediate feedback at the new setting.
                        float volume = slider.value;
                        PlayerPrefs.SetFloat("SoundEffectsVolume", volume);
                        PlayerPrefs.Save();
                        SoundManager.Instance.PlaySound("assets://sounds-weapons/gun_rifle_shot_04", Vector3.zero);
                    }
                }
                break;
            case "FramerateLimit":
                // Flips the flag, then refreshes the button so its display follows the new value.
                GameLogic.Instance.IsFramerateLimited = !GameLogic.Instance.IsFramerateLimited;
                SettingsGameState.UpdateFramelimitButton();
                break;
            case "Reset":
                // ResetGame runs only if the player picks the OK option; null is passed for the
                // other choice.
                GenericDialogs.ShowGenericCancelOKDialog("Do you want to reset the game?", "YES", "No", new UnityAction(ResetGame), null);
                break;

            case "ContactSupport":
                SendEmail();
                break;
        }
        Analytics.Instance.GenericSendEvent("ButtonClick", "SettingsScreen", value, 0);
    }

    /// <summary>
    /// Builds a mailto link whose address includes the player ID stored under "ID" in PlayerPrefs,
    /// and lets the platform open the mail client.
    /// </summary>
    public void SendEmail()
    {
        string email = string.Format("'Support'<info+{0}@mail.example>", PlayerPrefs.GetString("ID"));

        string subject = MyEscapeURL("Robo Realm Heroes support");
        Application.OpenURL("mailto:" + email + "?subject=" + subject);
    }

    public string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20").Replace("'", "%22");
    }

    public void OnConversationObjectClick(string value)
    {
        string[] splits = value.Split(new string[] { " " }, StringSplitOptions.None);
        string clickedType = splits[0];
        switch (clickedType)
        {
            // Clicking the background dismisses the conversation; other values are ignored.
            case "Background":
                ConversationDialog.Hide();
                break;
        }
    }

    public void RefillEnergy()
    {
        // Closes the dialog first, then refills energy.
        CloseDialog(UIManager.Instance.Find("RefillEnergyDialog"));
        EnergyManager.Instance.RefillEnergy();
    }

    /// <summary>
    /// Turns on both the container and the dialog, each as a GameObject and as a canvas group, and
    /// brings the dialog to the front. Because a name is recorded only once, opening the same
    /// dialog twice still needs just one CloseDialog to clear it.
    /// </summary>
    public void OpenDialog(string dialogName)
    {
        UIManager.Instance.EnableObject("DialogWindows", true);
        UIManager.Instance.EnableObject(dialogName, true);
        UIManager.Instance.ToggleCanvasGroup("DialogWindows", true);
        UIManager.Instance.ToggleCanvasGroup(dialogName, true);
        UIManager.Instance.BringCanvasToFront(dialogName);
        if (!OpenedDialogs.Contains(dialogName))
        {
            OpenedDialogs.Add(dialogName);
        }
        Analytics.Instance.GenericSendEvent("DialogWindows", "OpenDialog", dialogName, 0);
    }

    /// <summary>
    /// Coroutine run by StartCoroutine. It exits at once if the dialog or its RectTransform is
    /// missing.
    /// </summary>
    public IEnumerator AnimateOpenDialog(GameObject dialog)
    {
        if (!dialog)
        {
            yield break;
        }
        RectTransform rt = dialog.GetComponent<RectTransform>();
        if (!rt)
        {
            yield break;
        }
        float t = 0.0f;
        float scale = 0.0f;
        Vector2 offset = new Vector2(0, -50);
        // Scale is set to zero before the first yield, so the dialog never shows at full size
        // before the animation starts.
        rt.localScale = Vector3.zero;
        while (t < 1.0f)
        {
            // The scale eases in as t squared. At t = 0.5 the scale is 0.25 and the vertical
            // offset is -50 * 0.5 + 100 * sin(pi/2) = 75, so the dialog rises past its resting
            // place and then settles.
            scale = t * t;
            rt.localScale = scale * Vector3.one;
            rt.offsetMin = offset * (1.0f - t) + new Vector2(0.0f, 100.0f * Mathf.Sin(t * Mathf.PI));
            rt.offsetMax = offset * (1.0f - t) + new Vector2(0.0f, 100.0f * Mathf.Sin(t * Mathf.PI));
            yield return null;
            // Unscaled time doubled makes the animation last about half a second and keeps it
            // running while Time.timeScale is zero.
            t += Time.unscaledDeltaTime * 2.0f;
        }
        // Ends at exact resting values, because the last step of the loop usually stops short of t
        // = 1.
        rt.offsetMin = new Vector2(0.0f, 0.0f);
        rt.offsetMax = new Vector2(0.0f, 0.0f);
        rt.localScale = Vector3.one;
    }

    public void OpenHealDialog()
    {
        OpenDialog("HealPartyDialog");

        string gemName = TextManager.GetText(ResourceType.GEMS.ToString());
        GameObject buttonGO = UIManager.Instance.Find("HealPartyDialog/ConfirmButton");
        int gemCount = Player.Instance.GetResource(ResourceType.GEMS);
        // The heal costs 5 gems. With 12 gems the cost text gets 12 and 7, the balance after
        // paying, and the confirm button shows. With 3 gems it gets 3 and 2, the shortfall, and
        // the button to buy gems replaces the confirm button.
        if (5 <= gemCount)
        {
            UIManager.Instance.SetCanvasText("HealPartyTitle", TextManager.GetText("HealPartyTitle"));
            UIManager.Instance.SetCanvasText("HealPartyCost", string.Format(TextManager.GetText("UpgradeCost"), gemName, gemCount, gemCount - 5));
            UIManager.Instance.EnableObject(buttonGO, true);
            UIManager.Instance.EnableObject(UIManager.Instance.Find("HealPartyDialog/PurchaseGemsButton"), false);
        }
        else
        {
            UIManager.Instance.SetCanvasText("HealPartyTitle", TextManager.GetText("HealPartyTitleNotEnough"));
            UIManager.Instance.SetCanvasText("HealPartyCost", string.Format(TextManager.GetText("UpgradeCostNotEnough"), gemName, gemCount, 5 - gemCount));
            UIManager.Instance.EnableObject(buttonGO, false);
            UIManager.Instance.EnableObject(UIManager.Instance.Find("HealPartyDialog/PurchaseGemsButton"), true);
        }
    }

    public void OpenGemShopDialog()
    {
        OpenDialog("PurchaseGemsDialog");
        // The gem shop replaces the heal dialog; CloseGemsPurchaseDialog reopens the heal dialog
        // on the way back.
        CloseDialog(UIManager.Instance.Find("HealPartyDialog"));
        List<IShopItem> gemItems = ShopDatabase.Instance.GetPremiumCurrencyItems();
        // Sorted by cost, with ties broken by name, so the order stays the same between openings.
        gemItems = gemItems.OrderBy(a => a.GetCost()).ThenBy(a => a.GetName()).ToList();
        GameObject listGameObject = UIManager.Instance.Find("PurchaseGemsDialog/GemItems");
        // Rows from an earlier opening are destroyed before new ones are built, so rows are not
        // duplicated.
        GemItems.ForEach(go => GameObject.Destroy(go));
        GemItems.Clear();
        // The foreach casts each IShopItem to ShopItem, and only items whose DisplayItem returns
        // true get a row.
        foreach (ShopItem item in gemItems)
        {
            if (item.DisplayItem())
            {
                GameObject spawned = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/ShopScreen/ShopListItem");
                spawned.transform.SetParent(listGameObject.transform);
                spawned.transform.localScale = GameLogic.AutoLocalScale;
                spawned.transform.localPosition = Vector3.zero;
                ShopObjectScript shopObject = spawned.GetComponent<ShopObjectScript>();
                // Each row is tied to the current game state object, found through the state
                // manager.
                shopObject.InitShopObject(
                    spawned,
                    item,
                    GameLogic.Instance.GameStateManager.FindGameState(GameLogic.Instance.GameStateManager.CurrentState));
                GemItems.Add(spawned);
            }
        }
    }

    public void CloseGemsPurchaseDialog()
    {
        CloseDialog(UIManager.Instance.Find("PurchaseGemsDialog"));
        // Returns to the heal dialog, whose text is rebuilt from the current gem count.
        OpenHealDialog();
    }

    public void CloseDialog(string name)
    {
        CloseDialog(UIManager.Instance.Find(name));
    }

    /// <summary>
    /// Hides and disables the dialog by name and drops it from the open list. Once that list is
    /// empty the whole container is hidden, which also happens when closing a dialog that was never
    /// recorded while nothing else is open.
    /// </summary>
    public void CloseDialog(GameObject dialog)
    {
        UIManager.Instance.ToggleCanvasGroup(dialog.name, false);
        UIManager.Instance.EnableObject(dialog.name, false);
        Analytics.Instance.GenericSendEvent("DialogWindows", "CloseDialog", dialog.name, 0);
        OpenedDialogs.Remove(dialog.name);
        if (OpenedDialogs.Count == 0)
        {
            UIManager.Instance.ToggleCanvasGroup("DialogWindows", false);
            UIManager.Instance.EnableObject("DialogWindows", false);
        }
    }

    /// <summary>
    /// Pairs with OpenSelectItemDialog. It re-allows chat and restores the preparation dialog, and
    /// it works only on canvas groups, leaving the open-dialog list untouched.
    /// </summary>
    public void CloseSelectItemDialog(GameObject dialog)
    {
        AllowChat();
        UIManager.Instance.ToggleCanvasGroup(dialog.name, false);
        PreparationDialogs.ShowPreparationDialog();
        Analytics.Instance.GenericSendEvent("DialogWindows", "CloseDialog", dialog.name, 0);
    }

    /// <summary>
    /// Suppresses chat and hides the preparation dialog while the player picks an item;
    /// CloseSelectItemDialog undoes both.
    /// </summary>
    public void OpenSelectItemDialog(string dialog)
    {
        DisallowChat();
        Player.Instance.ShowUpgradeResources();
        UIManager.Instance.ToggleCanvasGroup(dialog, true);
        PreparationDialogs.HidePreparationDialog();
        Analytics.Instance.GenericSendEvent("DialogWindows", "OpenDialog", dialog, 0);
    }

    public void ShowResources()
    {
        // Resource labels update only when GameLogic has a player; otherwise they keep their
        // earlier text.
        if (GameLogic.Instance.Player != null)
        {
            UIManager.Instance.SetCanvasText("GoldHolder/Gold", Player.Instance.GetResource(ResourceType.GOLD).ToString());
            UIManager.Instance.SetCanvasText("GemsHolder/Gems", Player.Instance.GetResource(ResourceType.GEMS).ToString());
        }
    }

    /// <summary>
    /// The two views swap: each shows one holder and the button that switches to the other one.
    /// </summary>
    public void ShowUseableEquipments()
    {
        UIManager.Instance.ToggleCanvasGroup("HeroInfoUseableHolder", true);
        UIManager.Instance.ToggleCanvasGroup("HeroInfoUnlocksHolder", false);

        UIManager.Instance.ToggleCanvasGroup("HeroInfoUnlocksButton", true);
        UIManager.Instance.ToggleCanvasGroup("HeroInfoUseableButton", false);
    }

    public void ShowUnlockableAbilities()
    {
        UIManager.Instance.ToggleCanvasGroup("HeroInfoUseableHolder", false);
        UIManager.Instance.ToggleCanvasGroup("HeroInfoUnlocksHolder", true);

        UIManager.Instance.ToggleCanvasGroup("HeroInfoUnlocksButton", false);
        UIManager.Instance.ToggleCanvasGroup("HeroInfoUseableButton", true);
    }

    /// <summary>
    /// Remembers the item for PurchaseItem. The cost icon is always looked up in
    /// "ConfirmLotteryDialog" whatever dialog name is passed, and it is hidden when the item has no
    /// icon.
    /// </summary>
    public void OpenShopDialog(string dialogName, ShopItem item)
    {
        OpenDialog(dialogName);
        SelectedShopItem = item;
        GameObject costIcon = UIManager.Instance.Find("ConfirmLotteryDialog/Image");
        if (costIcon != null)
        {
            Sprite icon = item.GetCostIcon();
            if (icon != null)
            {
                UIManager.Instance.EnableObject(costIcon, true);
                UIManager.Instance.SetSprite(costIcon, icon);
            }
            else
            {
                UIManager.Instance.EnableObject(costIcon, false);
            }
        }
    }

    public void OpenLotteryResultDialog(List<LootItem> lootResult)
    {
        OpenDialog("LotteryResultDialog");
        // Collects every loot icon name so the bundles can load before the rows are built.
        RequiredAssetBundles requiredAssetBundles = new RequiredAssetBundles();
        foreach (LootItem item in lootResult)
        {
            requiredAssetBundles.AddAsset(item.GetIconName());
        }
        // The success and failure callbacks both fill the dialog, so it is filled even if loading
        // fails, possibly without icons; the open animation starts at once without waiting.
        GameLogic.Instance.LoadRequiredAssetBundles
            (
                requiredAssetBundles,
                delegate { FillLotteryResultDialog(lootResult); },
                delegate { FillLotteryResultDialog(lootResult); }
            );
        StartCoroutine(AnimateOpenDialog(UIManager.Instance.Find("LotteryResultDialog")));
    }

    public void FillLotteryResultDialog(List<LootItem> lootResult)
    {
        GameObject listGameObject = UIManager.Instance.Find("LotteryResultHolder");
        LootUtility.Populate(listGameObject, lootResult, true);
    }

    public void PurchaseItem(GameObject dialog)
    {
        CloseDialog(dialog);
        // Closes the dialog, then purchases the item stored by the last OpenShopDialog.
        SelectedShopItem.Purchase();
    }

    public void FinishDungeon(GameObject dialog)
    {
        CloseDialog(dialog);
        GameLogic.Instance.SetState(GameStateEnum.MISSIONS);
    }

    public void OnPointer(string pointer)
    {
        GameLogic.DebugLog(pointer);
    }

    /// <summary>
    /// A null friend opens nothing. RemoveAllListeners clears the listeners added at runtime for a
    /// previous friend before new ones are added, so each button acts only on the friend captured
    /// here.
    /// </summary>
    public void OpenFriendDialog(Friend friend)
    {
        if (friend != null)
        {
            OpenDialog("FriendDialog");
            UIManager.Instance.SetCanvasText("FriendDialogDescription", friend.Name);
            UIManager.Instance.GetComponent<Button>("FriendDialogDelete").onClick.RemoveAllListeners();
            UIManager.Instance.GetComponent<Button>("FriendDialogDelete").onClick.AddListener(delegate
                {
                    CloseDialog("FriendDialog");
                    GenericDialogs.ShowGenericCancelOKDialog(string.Format(TextManager.GetText("FriendDialogDeleteAreYouSure"), friend.Name), TextManager.GetText("FriendDialogDeleteYes"), TextManager.GetText("FriendDialogDeleteNo"), delegate
                        {
                            // After the server replies, the friend is marked as not a friend and
                            // the community list is fetched again; the handle and response are not
                            // inspected.
                            ServerCommunication.Instance.DeleteFriend(friend.Guuid, delegate(WWW w, int handle)
                                {
                                    friend.SetState(FriendState.NOT_FRIEND);
                                    CommunityGameState.Instance.FetchFriendList();
                                });
                        }, null);
                });
            UIManager.Instance.GetComponent<Button>("FriendDialogChat").onClick.RemoveAllListeners();
            UIManager.Instance.GetComponent<Button>("FriendDialogChat").onClick.AddListener(delegate
                {
                    CloseDialog("FriendDialog");
                    // The friend is selected and the Friends tab set before entering the chat
                    // state, so the chat screen opens on that conversation.
                    ChatGameState.Instance.OnClickedFriend(friend);
                    ChatGameState.Instance.SetInitialTab(ChatTab.FRIENDS);
                    GameLogic.Instance.SetState(GameStateEnum.CHAT);
                });
            UIManager.Instance.GetComponent<Button>("FriendDialog").onClick.RemoveAllListeners();
            // A click on the dialog's own Button, presumably its backdrop, just closes it.
            UIManager.Instance.GetComponent<Button>("FriendDialog").onClick.AddListener(delegate
                {
                    CloseDialog("FriendDialog");
                });
        }
    }

    public void ScrollTo(GameObject scroll, GameObject objectToCenterOn, GameObject helperObjectAtCenter)
    {
        StartCoroutine(ScrollCoroutine(scroll, objectToCenterOn, helperObjectAtCenter));
    }

    /// <summary>
    /// Runs for 100 frames. Each frame the content moves by the world-space gap between the helper
    /// at the center and the target, so the target lines up with the center. The normalized
    /// positions are then clamped to 0..1, or pinned to 0 on a disabled axis, which stops at the
    /// edge of the content.
    /// </summary>
    IEnumerator ScrollCoroutine(GameObject scroll, GameObject objectToCenterOn, GameObject centerGO)
    {
        ScrollRect scrollRect = scroll.GetComponent<ScrollRect>();
        if (scrollRect != null)
        {
            RectTransform content = scrollRect.content;
            if (content != null)
            {
                for (int i = 0; i < 100; ++i)
                {
                    Vector3 diff = centerGO.transform.position - objectToCenterOn.transform.position;
                    content.position += diff * 1f;
                    if (!scrollRect.horizontal)
                    {
                        scrollRect.horizontalNormalizedPosition = 0.0f;
                    }
                    else
                    {
                        scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(scrollRect.horizontalNormalizedPosition);
                    }
                    if (!scrollRect.vertical)
                    {
                        scrollRect.verticalNormalizedPosition = 0.0f;
                    }
                    else
                    {
                        scrollRect.verticalNormalizedPosition = Mathf.Clamp01(scrollRect.verticalNormalizedPosition);
                    }
                    yield return null;
                }
            }
        }
        CanvasGroup canvas = GetComponentInParent<CanvasGroup>();
        yield break;
    }

    public void UpdateDisplayedNewCounts()
    {
        // Hides four section badges; the chat badge is managed in Update and the community badge
        // also by the friend-request handler.
        UIManager.Instance.EnableObject("NewContentIconMissions", false);
        UIManager.Instance.EnableObject("NewContentIconCommunity", false);
        UIManager.Instance.EnableObject("NewContentIconArena", false);
        UIManager.Instance.EnableObject("NewContentIconShop", false);
    }

    // Stop scrolling at once and LAZILY scroll to the bottom at the end of the frame after Instantiating
    public void ScrollToBottom(ChatWindow chatWindow)
    {
        StartCoroutine(ScrollToBottomRoutine(chatWindow));
    }
    private IEnumerator ScrollToBottomRoutine(ChatWindow chatWindow)
    {
        yield return new WaitForEndOfFrame();
        // The jump is skipped while the user drags the chat, so new messages don't pull the view
        // from under their finger.
        if (!chatWindow.IsDragging())
        {
            chatWindow.ScrollToBottom();
        }
    }

    /// <summary>
    /// Visible only when the current game state reports global chat and no caller has chat
    /// suppressed; SetChatVisibility runs only when the result differs from what is shown.
    /// </summary>
    public void UpdateChatVisibility()
    {
        bool shouldBeVisible = GameLogic.Instance.GameStateManager.FindGameState(GameLogic.Instance.GameState).HasGlobalChat()
            && ChatIsSuppressedCount == 0;
        if (IsShowingGlobalChat != shouldBeVisible)
        {
            SetChatVisibility(shouldBeVisible);
        }
    }

    public void DisallowChat()
    {
        // Each DisallowChat must be matched by one AllowChat; with two suppressions, one AllowChat
        // still leaves chat hidden.
        ++ChatIsSuppressedCount;
        UpdateChatVisibility();
    }

    public void AllowChat()
    {
        --ChatIsSuppressedCount;
        UpdateChatVisibility();
    }

    public void SetGameStateShowsChat(bool isEnabled)
    {
        GameStateShowsChat = isEnabled;
        UpdateChatVisibility();
    }

    /// <summary>
    /// Keeps IsShowingGlobalChat in step with the window, because Update uses that flag to decide
    /// whether to fetch messages.
    /// </summary>
    private void SetChatVisibility(bool isVisible)
    {
        if (isVisible)
        {
            ChatWindow.Show();
            IsShowingGlobalChat = true;
        }
        else
        {
            ChatWindow.Hide();
            IsShowingGlobalChat = false;
        }
    }

    private void UpdateChat(bool newOnly)
    {
        // A full refresh (newOnly false) clears the window first so existing lines are not added
        // twice.
        if (!newOnly)
        {
            ClearChat();
        }

        List<ChatMessage> addedChatMessages = new List<ChatMessage>();
        // Asks for general-channel messages, only new ones when newOnly is set, passing 100 as the
        // third argument.
        addedChatMessages = ChatManager.Instance.GetMixedMessages(ChatFilter.GENERAL, newOnly, 100);

        // do one batch command and update UIs at once
        ChatWindow.InsertChatLines(addedChatMessages);
        // Temporary lines are the local echoes added by SubmitChat; they are removed after each
        // batch insert.
        ChatWindow.RemoveTemporaryChatlines();
        if (addedChatMessages.Count > 0)
        {
            // Scrolls only when something arrived, so a user reading older lines isn't moved on
            // idle frames.
            ScrollToBottom(ChatWindow);
        }
    }

    private InputField GetInputField()
    {
        return UIManager.Instance.GetComponent<InputField>("Chat/InputHolder/InputField");
    }

    private void ClearChat()
    {
        ChatWindow.Clear();
    }

    private void OnSubmitChat(string originalLine)
    {
        // Submission goes through Account.EnterSocial, and the line is sent only when it invokes
        // this callback.
        Account.EnterSocial(delegate
        {
            SubmitChat(originalLine);
        }, null);
    }
    private void SubmitChat(string originalLine)
    {
        InputField field = GetInputField();
        // The field is cleared before sending, so input is not kept even when the stripped line
        // turns out empty and nothing is sent.
        field.text = string.Empty;
        // there are some security measures coming along with this chat so we filter things here
        // while stripping all opening and closing tags
        string line = ChatManager.StripTags(originalLine);
        if (line != string.Empty)
        {
            // Goes to group "1", and a temporary copy is shown at once until the next UpdateChat
            // removes it.
            ServerCommunication.Instance.SendGroupMessage("1", line);
            ChatWindow.InsertTemporaryChatLine(line);
            ChatWindow.ScrollToBottom();
        }
    }

    public void HandleClickOnChatWindow()
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        // Each click flips between the two layouts, and each switch fully reloads the messages.
        if (ChatWindowIsMinimized)
        {
            MaximizeChatWindow();
        }
        else
        {
            MinimizeChatWindow();
        }
    }

    private void MinimizeChatWindow()
    {
        ChatWindowIsMinimized = true;
        RectTransform rectTransform = UIManager.Instance.GetComponent<RectTransform>("Chat");
        // Anchors the chat to a thin strip at the top left, from 91.2% of the height up and across
        // 42.6% of the width, shows only 2 lines and hides the input field.
        rectTransform.anchorMin = new Vector2(0.0f, 0.912f);
        rectTransform.anchorMax = new Vector2(0.426f, 1.0f);
        UIManager.Instance.EnableObject("Chat/InputHolder", false);
        ChatWindow.SetMaxLines(2);
        UpdateChat(false);
    }
    private void MaximizeChatWindow()
    {
        ChatWindowIsMinimized = false;
        RectTransform rectTransform = UIManager.Instance.GetComponent<RectTransform>("Chat");
        // Stretches the chat down to 25% of the height and places the input field just below the
        // chat's own rectangle (its anchors run from -0.125 to 0), allowing up to 50 lines.
        rectTransform.anchorMin = new Vector2(0.0f, 0.25f);
        rectTransform.anchorMax = new Vector2(0.426f, 1.0f);
        RectTransform rectTransform2 = UIManager.Instance.GetComponent<RectTransform>("Chat/InputHolder");
        rectTransform2.anchorMin = new Vector2(0.0f, -0.125f);
        rectTransform2.anchorMax = new Vector2(1.0f, 0.0f);
        UIManager.Instance.EnableObject("Chat/InputHolder", true);
        ChatWindow.SetMaxLines(50);
        UpdateChat(false);
    }
}
