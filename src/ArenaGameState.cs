/*
 * Drives the arena screen, which switches between a list of arenas and the detail view of one
 * arena through a small sub-state machine. SetSubState hides the old sub-state before it shows the
 * new one, and leaving the screen moves to NONE. Entering an arena goes through the social
 * account, then either joins the arena or refreshes it from the server, parses the reply and
 * stores the manager's copy as CurrentArena before the detail view is shown. The detail view fills
 * the ranked player list first, because that pass sets MyRank, which the rank text, the rewards
 * and collecting all read. While the detail view is shown, the battle button and its timer text
 * are refreshed from server time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using SimpleJSON;
using System;

public class ArenaGameState : GameState
{
    /// <summary>
    /// NONE is the starting value and the value on exit. HideSubState and ShowSubState do nothing
    /// for it.
    /// </summary>
    enum ArenaSubState
    {
        NONE,
        LIST,
        ARENA,
    }

    ArenaSubState CurrentSubState;

    Transform ArenaListHolder;
    Transform PlayerListHolder;

    Arena CurrentArena;

    List<GameObject> ArenaListGOs = new List<GameObject>();
    List<GameObject> PlayerListGOs = new List<GameObject>();

    /// <summary>
    /// Holds this player's 1-based position in the current arena's player list, or -1 when the
    /// player is not found. Only RedrawPlayersList sets it.
    /// </summary>
    int MyRank = -1;

    public ArenaGameState(GameStateManager manager) : base(manager)
    {
        ArenaListHolder = UIManager.Instance.GetComponent<Transform>("ArenaListHolder");
        PlayerListHolder = UIManager.Instance.GetComponent<Transform>("ArenaPlayerListHolder");

        UIManager.Instance.EnableObject("ArenaScreen", false);
    }

    public static ArenaGameState Instance
    {
        get
        {
            // Looks the state up through the state manager on each access instead of caching it,
            // and yields null if the registered ARENA state is not of this type.
            return GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.ARENA) as ArenaGameState;
        }
    }

    public override GameStateEnum GetName()
    {
        return GameStateEnum.ARENA;
    }

    public override bool EntryAction()
    {
        UIManager.Instance.EnableObject("ArenaScreen", true);

        SoundManager.Instance.SetBackgroundMusic(SoundManager.Instance.Menu_Music);
        SoundManager.Instance.PauseBackground(false);

        //Hide the elements the main menu would have disabled
        UIManager.Instance.EnableObject("MainMenuArena", false);
        UIManager.Instance.EnableObject("EnergyHolder", false);
        UIManager.Instance.ToggleCanvasGroup("TokensHolder", true);

        UIManager.Instance.ToggleCanvasGroup("ArenaScreen", true);

        if (CurrentArena != null)
        {//Keeping pointer would make viewing new mission summary not update without making a request since
         //we're cheating here

            EnterArena(CurrentArena);
        }
        else
        {
            // With no remembered arena, the screen opens on the list, which fetches the arenas
            // again.
            SetSubState(ArenaSubState.LIST);
        }
        return true;
    }

    public override bool LoopAction()
    {
        // Only the detail view shows countdown text, so the list view skips the refresh.
        // GameLogic.Periodic(0.5f) gates how often the refresh runs.
        if (CurrentSubState == ArenaSubState.ARENA && GameLogic.Periodic(0.5f))
        {
            UpdateButtons();
        }

        return base.LoopAction();
    }

    /***** List Interactions ****/
    void RedrawArenaList()
    {
        // Rows are rebuilt from scratch, one per arena and in the manager's order. A failed spawn
        // skips that arena.
        ClearArenaList();

        List<Arena> arenas = ArenaManager.Instance.GetArenas();

        for (int i = 0; i < arenas.Count; i++)
        {
            var arena = arenas[i];

            GameObject go = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/ArenaScreen/ArenaListItem");
            if (go != null)
            {
                ArenaListGOs.Add(go);
                go.transform.SetParent(ArenaListHolder, false);

                var itemScript = go.GetComponentInChildren<ArenaListItemScript>();
                if (itemScript != null)
                {
                    itemScript.InitObject(arena);
                }
            }
        }
    }

    void ClearArenaList()
    {
        for (int i = 0; i < ArenaListGOs.Count; i++)
        {
            // A destroyed Unity object compares as false, so rows that were already destroyed
            // elsewhere are skipped.
            if (ArenaListGOs[i])
            {
                // DestroyImmediate removes each row at once, so the old rows are gone before new
                // ones are parented in the same frame.
                MonoBehaviour.DestroyImmediate(ArenaListGOs[i]);
            }
        }

        ArenaListGOs.Clear();
    }

    public void EnterArena(Arena arena)
    {
        DorneFen.Social.Account.EnterSocial(delegate
        {
            // An arena without ThisPlayer has not been joined yet, so the join request is sent;
            // otherwise only its info is fetched. Both replies go to OnReceiveArenaInfo.
            if (arena.ThisPlayer == null)
            {
                ServerCommunication.Instance.JoinArena(arena.Id, OnReceiveArenaInfo);
            }
            else
            {
                ServerCommunication.Instance.GetArenaInfo(arena.Id, OnReceiveArenaInfo);
            }
        },
        null);
    }

    void OnReceiveArenaInfo(WWW www, int handle)
    {
        var arena = ParseArenaInfo(www);
        // A failed or unparsable reply leaves both the sub-state and CurrentArena unchanged.
        if (arena != null)
        {
            // AddArena's return value is kept instead of the parsed object, so CurrentArena is the
            // instance the manager holds for this arena.
            SetCurrentArena(ArenaManager.Instance.AddArena(arena));

            SetSubState(ArenaSubState.ARENA);
        }

    }

    Arena ParseArenaInfo(WWW www)
    {
        // Returns null on a transport error or when the reply has no "arena" field. Exceptions
        // from parsing are not caught here and reach the caller.
        if (www.error == null)
        {
            var obj = JSON.Parse(www.text).AsObject;

            if (obj["arena"] != null)
            {
                return Arena.FromJSON(obj["arena"].AsObject);
            }
        }

        return null;
    }


    /***** Arena Interactions ****/

    void SetCurrentArena(Arena arena)
    {
        CurrentArena = arena;
    }

    void SetSubState(ArenaSubState newSubState)
    {
        // Hiding first matters for LIST, whose hide step clears the spawned rows. Setting the same
        // sub-state again hides and re-shows it, which for LIST fetches the arenas again.
        HideSubState(CurrentSubState);
        CurrentSubState = newSubState;
        ShowSubState(CurrentSubState);
    }

    void HideSubState(ArenaSubState subState)
    {
        switch (subState)
        {
            case ArenaSubState.LIST:
                {
                    UIManager.Instance.ToggleCanvasGroup("ArenaListState", false);
                    ClearArenaList();
                }
                break;
            case ArenaSubState.ARENA:
                {
                    UIManager.Instance.ToggleCanvasGroup("ArenaDetailState", false);
                }
                break;
        }
    }

    void ShowSubState(ArenaSubState subState)
    {
        switch (subState)
        {
            case ArenaSubState.LIST:
                {
                    UIManager.Instance.ToggleCanvasGroup("ArenaListState", true);

                    // The list is cleared before the fetch so that stale rows are not shown while
                    // waiting. The callback redraws from the manager's arenas.
                    ClearArenaList();

                    ArenaManager.Instance.FetchArenas(delegate
                    {
                        RedrawArenaList();
                    });
                }
                break;
            case ArenaSubState.ARENA:
                {
                    UIManager.Instance.ToggleCanvasGroup("ArenaDetailState", true);

                    // Reads CurrentArena, so CurrentArena must be set before switching to ARENA,
                    // as OnReceiveArenaInfo does.
                    UpdateDisplayedDetails(CurrentArena);
                }
                break;
        }
    }

    void UpdateDisplayedDetails(Arena arena)
    {
        UIManager.Instance.SetCanvasText("ArenaDetailStateBackground/ArenaName", arena.Name);

        // Must run before the texts and rewards below, because it recomputes MyRank, which stays
        // -1 until this player is found.
        RedrawPlayersList();

        UIManager.Instance.SetCanvasText("ArenaDetailRankText", string.Format(TextManager.GetText("ArenaDetailRankText", string.Empty), MyRank));
        UIManager.Instance.SetCanvasText("ArenaDetailPointsText", string.Format(TextManager.GetText("ArenaDetailPointsText", string.Empty), CurrentArena.ThisPlayer.Points));
        UIManager.Instance.SetCanvasText("ArenaDetailMultiplierText", string.Format(TextManager.GetText("ArenaDetailMultiplierText", string.Empty), CurrentArena.ThisPlayer.Multiplier));

        if (CurrentArena.ThisPlayer.MultiplierMaxed)
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ArenaDetailMultiplierMaxText"), true);
        }
        else
        {
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ArenaDetailMultiplierMaxText"), false);
        }

        PopulateRewards();

        UpdateButtons();
    }

    //Players
    void ClearPlayersList()
    {
        for (int i = 0; i < PlayerListGOs.Count; i++)
        {
            if (PlayerListGOs[i])
            {
                MonoBehaviour.DestroyImmediate(PlayerListGOs[i]);
            }
        }

        PlayerListGOs.Clear();
    }

    void RedrawPlayersList()
    {
        ClearPlayersList();

        // Rank is a player's position in AllPlayers plus one, so the list is taken to be in
        // standing order; for example, the third entry gets rank 3.
        var players = CurrentArena.AllPlayers;

        GameObject objToScrollTo = null;

        MyRank = -1;

        if (players != null)
        {
            for (int i = 0; i < players.Count; i++)
            {
                var player = players[i];

                GameObject go = ResourceManager.Instance.SpawnResource("Prefabs/UI/MainMenu/ArenaScreen/ArenaPlayerListItem");
                if (go != null)
                {
                    PlayerListGOs.Add(go);
                    go.transform.SetParent(PlayerListHolder, false);

                    var itemScript = go.GetComponentInChildren<ArenaPlayerListItemScript>();
                    // The player is matched to ThisPlayer by Guuid, not by reference.
                    var isMe = player.Guuid == CurrentArena.ThisPlayer.Guuid;

                    if (itemScript != null)
                    {
                        itemScript.InitObject(player, i + 1);
                    }

                    // This player's row gets the highlight colour and is remembered for scrolling.
                    // Other rows alternate by index: even indices (ranks 1, 3, 5) get one shade
                    // and odd indices get the other.
                    Color c = new Color();
                    if (isMe)
                    {
                        objToScrollTo = go;

                        MyRank = i + 1;

                        ColorUtility.TryParseHtmlString("#40B3AF", out c);
                    }
                    else if (i % 2 == 0)
                    {
                        ColorUtility.TryParseHtmlString("#13433F", out c);
                    }
                    else
                    {
                        ColorUtility.TryParseHtmlString("#1A3431", out c);
                    }

                    UIManager.Instance.SetImageColor(go, c);
                }
            }
        }
        else
        {
            GameLogic.DebugLogError("Did not have the list of players loaded when updating the arena details!");
        }

        // Scrolling happens only when this player's row was spawned.
        if (objToScrollTo)
        {
            ScrollCenterScript script = UIManager.Instance.GetComponent<ScrollCenterScript>("ArenaPlayerScroll");
            script.ScrollTo(objToScrollTo);
        }
    }

    void PopulateRewards()
    {
        List<LootItem> items;
        int points;

        // Fills four reward blocks: the rewards for the current and next rank, then for the
        // current and next point totals. A block's title is blanked when its points value is 0 or
        // less.
        CurrentArena.Rewards.GetCurrentRankRewards(MyRank, out points, out items);
        LootUtility.Populate(UIManager.Instance.Find("CurrentRankRewardsHolder"), items, true);
        UIManager.Instance.SetCanvasText("CurrentRankRewardsText", points > 0 ? String.Format(TextManager.GetText("RankRewardsTitle", string.Empty), points) : string.Empty);

        CurrentArena.Rewards.GetNextRankRewards(MyRank, out points, out items);
        LootUtility.Populate(UIManager.Instance.Find("NextRankRewardsHolder"), items, true);
        UIManager.Instance.SetCanvasText("NextRankRewardsText", points > 0 ? String.Format(TextManager.GetText("RankRewardsTitle", string.Empty), points) : string.Empty);

        CurrentArena.Rewards.GetCurrentPointsRewards(CurrentArena.ThisPlayer.Points, out points, out items);
        LootUtility.Populate(UIManager.Instance.Find("CurrentPointsRewardsHolder"), items, true);
        UIManager.Instance.SetCanvasText("CurrentPointsRewardsText", points > 0 ? String.Format(TextManager.GetText("PointsRewardsTitle", string.Empty), points) : string.Empty);

        CurrentArena.Rewards.GetNextPointsRewards(CurrentArena.ThisPlayer.Points, out points, out items);
        LootUtility.Populate(UIManager.Instance.Find("NextPointsRewardsHolder"), items, true);
        UIManager.Instance.SetCanvasText("NextPointsRewardsText", points > 0 ? String.Format(TextManager.GetText("PointsRewardsTitle", string.Empty), points) : string.Empty);
    }

    void UpdateButtons()
    {
        // This is called from LoopAction and after collecting, which can happen before any arena
        // is set.
        if(CurrentArena == null)
        {
            return;
        }

        bool startState = true;

        string startingMissionString = String.Empty;
        string battleButtonText = String.Empty;

        // Phases by server time: after Expiration the arena is over, and the button is disabled
        // with the collect label and an empty timer. After RewardPhaseStart, rewards can be
        // collected until Expiration. Before that, battles run and the timer counts down to
        // RewardPhaseStart.
        if (GameLogic.Instance.GetTimeOnServer() > CurrentArena.Expiration)
        {
            startState = false;
            battleButtonText = TextManager.GetText("ArenaBattleButtonCollect", string.Empty);
        }
        else if (GameLogic.Instance.GetTimeOnServer() > CurrentArena.RewardPhaseStart)
        {
            //Reward phase
            if (CurrentArena.ThisPlayer.RewardsCollected)
            {
                startState = false;

                // The remaining time is truncated to whole seconds before formatting; for example,
                // 90.7 s left becomes SecondsToTimer(90).
                startingMissionString = String.Format(TextManager.GetText("RewardsAvailableTimeTextCollected", string.Empty), UIManager.SecondsToTimer((int)(CurrentArena.Expiration - GameLogic.Instance.GetTimeOnServer()).TotalSeconds));
            }
            else
            {
                startingMissionString = String.Format(TextManager.GetText("RewardsAvailableTimeTextAvailable", string.Empty), UIManager.SecondsToTimer((int)(CurrentArena.Expiration - GameLogic.Instance.GetTimeOnServer()).TotalSeconds));
            }
            battleButtonText = TextManager.GetText("ArenaBattleButtonCollect", string.Empty);
        }
        else
        {
            //Starting Soon
            startingMissionString = String.Format(TextManager.GetText("RewardsAvailableTimeText", string.Empty), UIManager.SecondsToTimer((int)(CurrentArena.RewardPhaseStart - GameLogic.Instance.GetTimeOnServer()).TotalSeconds));
            battleButtonText = TextManager.GetText("ArenaBattleButton", string.Empty);
        }

        // startState stays true in every phase except when the arena has ended or the rewards were
        // already collected.
        UIManager.Instance.EnableButton(UIManager.Instance.Find("ArenaBattleButton"), startState);
        UIManager.Instance.SetCanvasText(UIManager.Instance.Find("ArenaBattleButton/Text"), battleButtonText);
        UIManager.Instance.SetCanvasText(UIManager.Instance.Find("RewardsAvailableTimeText"), startingMissionString);
    }

    public void OnClickedBattle()
    {
        //Start or collect rewards
        if(CurrentArena != null)
        {
            // Mirrors the phases in UpdateButtons and re-checks them against the current server
            // time, so the click acts on the state the button shows.
            if(GameLogic.Instance.GetTimeOnServer() > CurrentArena.Expiration)
            {
                GenericDialogs.ShowGenericOKDialog(TextManager.GetText("ArenaHasEnded", string.Empty), string.Empty, null);
            }
            else if (GameLogic.Instance.GetTimeOnServer() > CurrentArena.RewardPhaseStart)
            {
                if (CurrentArena.ThisPlayer.RewardsCollected)
                {
                    //Nothing
                }
                else
                {
                    TryCollectRewards();
                }
            }
            else
            {
                World SelectedWorld = WorldDatabase.Instance.Get("ArenaWorld");

                // The difficulty is the arena's base Difficulty plus the player's
                // AdditionalDifficulty. The same sum feeds both the wave and the XP reward.
                WaveDatabase.SetArenaWave(WaveDatabase.GetStandardWave(CurrentArena.Robots, CurrentArena.ThisPlayer.AdditionalDifficulty + CurrentArena.Difficulty));
                Dictionary<DifficultyTier, MissionDifficulty> dictionary = new Dictionary<DifficultyTier, MissionDifficulty>();
                // Only the NORMAL tier is defined. The party XP reward is 1000 + 50 × the
                // difficulty sum; for example, base 3 plus additional 2 gives 1250.
                dictionary.Add(DifficultyTier.NORMAL,
                    new MissionDifficulty(1, 0, 
                        new WaveDifficulty(WaveDatabase.ARENA_WAVE,1,new IndependentLootTable(),null),
                        new IndependentLootTable(),
                        new IndependentLootTable().Add(new PartyXPLootItem(1000 + 50*(CurrentArena.ThisPlayer.AdditionalDifficulty + CurrentArena.Difficulty), 1, 1f), 1f),
                        null,null,null,0));

                // "ArenaWorld", "ArenaZone" and "ArenaMission" match entries that WorldDatabase
                // and ZoneDatabase build in code. The mission is registered before the scene load,
                // so it is in place when the preparation dialog opens.
                Mission ArenaMission = new Mission("ArenaMission", ZoneDatabase.Instance.Get("ArenaZone"), dictionary, CurrentArena.Environment, null);
                MissionDatabase.Instance.SetArenaMission(ArenaMission);


                // The preparation dialog is set up and shown only in the load callback, once the
                // arena's environment scene has loaded.
                GameLogic.Instance.LoadScene(CurrentArena.Environment, true, delegate
                {
                    PreparationDialogs.InitPreparationDialog(SelectedWorld, 0, 0, ArenaMission, DifficultyTier.NORMAL);
                    PreparationDialogs.ShowPreparationDialog();
                });

                // The analytics event is sent right away, without waiting for the scene load.
                Analytics.Instance.GenericSendEvent("ButtonClick", "ArenaScreen", string.Format("OpenPreparation {0}", ArenaMission.GetAnalyticsName(DifficultyTier.NORMAL)), 0, false);
            }
        }
    }

    void TryCollectRewards()
    {
        // Standings are fetched again before collecting, so MyRank, which decides the rewards,
        // reflects the latest order.
        ServerCommunication.Instance.GetArenaInfo(CurrentArena.Id, delegate(WWW www2, int handle2)
        {
            bool success = false;
            Arena arena = null;

            // Any exception while parsing or storing the reply is caught and treated as failure,
            // which shows the error dialog.
            try
            {
                arena = ParseArenaInfo(www2);
                if (arena != null)
                {
                    SetCurrentArena(ArenaManager.Instance.AddArena(arena));
                    success = true;
                }
            }
            catch (Exception)
            {
            }

            if (success)
            {
                // The redraw recomputes MyRank from the fresh player list before CollectRewards
                // reads it.
                RedrawPlayersList();
                CollectRewards();
            }
            else
            {
                GenericDialogs.ShowGenericOKDialog(TextManager.GetText("ErrorCollectingArenaRewards", string.Empty), string.Empty, null);
            }
        });
    }

    void CollectRewards()
    {
        ServerCommunication.Instance.CollectArenaRewards(CurrentArena.Id, delegate(WWW www2, int handle2)
        {
            if (www2.error == null)
            {
                JSONClass obj = JSON.Parse(www2.text).AsObject;
                // Only a reply with no transport error and a true success flag awards anything.
                // The rewards come from CurrentArena.Collect with the current rank, and
                // UpdateButtons then refreshes the button state.
                if (obj != null && obj["success"].AsBool)
                {
                    var rewards = CurrentArena.Collect(MyRank);

                    MainMenuLogic.Instance.OpenLotteryResultDialog(rewards);

                    UpdateButtons();
                }
            }
        });
    }

    public void OnClickedShowRewards()
    {
        ArenaDialogs.ShowAllRewards(CurrentArena.Rewards, CurrentArena.ThisPlayer.Points, MyRank);
    }

    public int GetArenaId()
    {
        // Returns 0 when there is no current arena.
        return CurrentArena != null ? CurrentArena.Id : 0;
    }

    public override bool ExitAction()
    {
        // Moving to NONE hides whichever panel was shown and clears the arena list rows.
        // CurrentArena is kept, so the next entry can reopen that arena.
        SetSubState(ArenaSubState.NONE);

        //reenable elements the main menu would have disabled
        UIManager.Instance.EnableObject("MainMenuArena", true);
        UIManager.Instance.EnableObject("EnergyHolder", true);
        UIManager.Instance.ToggleCanvasGroup("TokensHolder", false);

        UIManager.Instance.ToggleCanvasGroup("ArenaScreen", false);
        UIManager.Instance.EnableObject("ArenaScreen", false);

        return true;
    }

    public override bool TransitionInto(GameState newState)
    {
        // Only a transition into an ARENA state forgets the current arena, so the next entry opens
        // on the list.
        if (newState.GetName() == GameStateEnum.ARENA)
        {
            SetCurrentArena(null);
        }
        return base.TransitionInto(newState);
    }

    public override bool HasGlobalChat()
    {
        return true;
    }
}
