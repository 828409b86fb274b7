using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using DorneFen.Social;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour {
    //for debugging
    public static void DebugLog<T>(T text) {
        Debug.Log(text);
    }
    public static void DebugLogError<T>(T text) {
#if UNITY_EDITOR
        Debug.Log("[ERROR] " + text);
        Debug.Log(Environment.StackTrace);
#endif
    }
    public static void DebugLogWarning<T>(T text) {
#if UNITY_EDITOR
        Debug.Log("[WARNING] " + text);
        Debug.Log(Environment.StackTrace);
#endif
    }
    public const string VERSION = "BV 1.1.1 BVC 5";
    public const bool ASSET_BUNDLES_ARE_LOCAL = false;
    public static bool RetryLoadManifest = false;
    public const string ASSET_BUNDLE_URL = "http://rpg.example/rpg/assetbundles/";
    public const string ASSET_BUNDLE_URL_TEST = "http://testrpg.example/rpg/assetbundles/";
    public const string ASSET_BUNDLE_URL_EDITOR = "http://testrpg.example/rpg/assetbundles/";

    public const string GOOGLE_NOTIFICATIONS_APP_ID = "YOUR_GOOGLE_SENDER_ID"; // PRODUCTION
    public const string GOOGLE_APP_ID = "YOUR_GOOGLE_API_KEY"; // Used only for map API

    public bool GodMode;

    public SaveGameManager SaveGameManager;
    public bool CanSaveGame = false;
    bool CanPollChat = false;

    public Player Player;

    public EnergyManager EnergyManager;
    public TokenManager TokenManager;
    public StuffDoneFlags StuffDoneFlags;

    public const int HERO_PREVIEW_LAYER = 8;

    public static Vector3 AutoLocalScale = new Vector3(1f, 1f, 1f);

    public const int MAX_HERO_LEVEL = 25;
    public const int MAX_ABILITY_LEVEL = 10;
    public const int MAX_ABILITY_RANK = 10;
    public const int MAX_EQUIPMENT_RANK = 10;
    public const int MAX_EQUIPMENT_LEVEL = 10;
    public const float REFUND_FRACTION = 0.25f;

    public const int REVIVE_COST = 10;
    public const int HEAL_COST = 5;

    public const float FRACTION_OF_STATS_PER_EQUIPMENT = 0.25f;

    private static int[] XpNeededPerLevel = new int[] {
        1000,1100,1200,1500,1800,2700,4000,5000,6000,7000,8000,
        9000,10000,10000,11000,11000,12000,13000,15000,18000,25000,40000,50000,70000};

    public int SessionCount = -1;
    public bool IsFramerateLimited = true;

    private string LoadedSceneName;
    private string SceneBeingLoaded;
    private Coroutine SceneLoadingRoutine;
    private UnityEngine.Events.UnityAction OnSceneLoadSuccess;
    private UnityEngine.Events.UnityAction OnSceneLoadFailure;

    private DateTime TimeOnServer;
    private float TimeOnServerOffset;

    public string RegistrationId;

    public const int FRAMES_BEFORE_SAVING = 30;

    public const int BATTLE_FRAMES_PER_SECOND = 30;
    public const int MENU_FRAMES_PER_SECOND = 30;

    private int FramesUntilSaving = -1;
    public const float DRAG_THRESHOLD_IN_CM = 0.5f;
    public const float CM_PER_INCH = 2.54f;

    private int _numberOfIncomingFriendRequests;
    private event ChangedEventHandler NumberOfIncomingFriendRequestsChanged;
    public int NumberOfIncomingFriendRequests {
        get {
            return _numberOfIncomingFriendRequests;
        }
        private set {
            if (value != _numberOfIncomingFriendRequests) {
                _numberOfIncomingFriendRequests = value;
                NumberOfIncomingFriendRequestsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    ///that doesnt seem very robust
    private static GameLogic Inst = null;
    public static GameLogic Instance {
        get {
            if (!Inst) {
                Inst = FindObjectOfType(typeof(GameLogic)) as GameLogic;
            }
            return Inst;
        }
    }

    public static void Reset() {
        if (Inst != null) {
            DestroyImmediate(Inst);
        }
        Inst = null;
    }

    // Wifi Warning will turn itself off if user chooses to continue on data at least one time
    public const float SESSION_CUT_OFF = 300f; // seconds
    private bool WifiWarningEnabled = true;
    public GameStateManager GameStateManager;
    public ArenaManager ArenaManager = new ArenaManager();
    public FriendManager FriendManager = new FriendManager();
    public GameStateEnum GameState = GameStateEnum.MISSIONS;

    public ABTest ABTest = new ABTest(); // Class that handles AB testing options

    List<RenderTextureStruct> renderTextures = new List<RenderTextureStruct>();

    private void Awake() {
        GameStateManager = new GameStateManager();
    }

    IEnumerator Start() {
        TextManager.LoadLanguage("en"); // start with English text because the other languages might not be loaded
        GameStateManager.SetState(GameStateEnum.INIT);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = MENU_FRAMES_PER_SECOND;
        if (Application.platform == RuntimePlatform.Android) {
            float dragThreshold = Screen.width * DisplayMetricsAndroid.XDPI * DRAG_THRESHOLD_IN_CM / (DisplayMetricsAndroid.WidthPixels * CM_PER_INCH);

            UIManager.Instance.Find("EventSystem").GetComponent<EventSystem>().pixelDragThreshold = Mathf.RoundToInt(dragThreshold);
        }

        WeaponDatabase.Reset();
        HeroDatabase.Reset();
        MissionDatabase.Reset();
        NumberOfIncomingFriendRequestsChanged += MainMenuLogic.Instance.OnNumberOfIncomingFriendRequestsChanged;
        NumberOfIncomingFriendRequestsChanged?.Invoke(null, EventArgs.Empty);
        yield return null;

        yield return StartCoroutine(InitAssetBundleManager());
        Player = new Player();
        StuffDoneFlags = new StuffDoneFlags();
        EnergyManager = new EnergyManager();
        TokenManager = new TokenManager();
        SaveGameManager = new SaveGameManager();

        ArenaManager = new ArenaManager();

        NotificationHandler.Register(GOOGLE_NOTIFICATIONS_APP_ID);
        NotificationHandler.ResetNotificationPrefs();

#if UNITY_ANDROID
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);

        // activates Google Play games
        PlayGamesPlatform.Activate();
        ServerCommunication.Instance.SendAnalyticsEvent("GPG", "BeforeLogin", string.Empty, 0);
        Social.localUser.Authenticate((bool success) => {
            if (success) {
                ServerCommunication.Instance.SendAnalyticsEvent("GPG", "LoginSuccess", Social.localUser.userName, 0);

                /**
                 * If this is the first time, send the same event that looks for duplicate devices.
                 */
                if (!PlayerPrefs.HasKey("GPGId")) {
                    ServerCommunication.Instance.SendAnalyticsEvent("GPG", "Found GPG", Social.localUser.userName, 0);
                    ServerCommunication.Instance.SendGoogleInformation(Social.localUser.userName, Social.localUser.id, OnSendGoogleInformation);
                } else {
                    ServerCommunication.Instance.SendAnalyticsEvent("GPG", "GPGexists", PlayerPrefs.GetString("GPGId", "EMPTY"), 0);
                    GetTimeFromServer();
                }

            }
            else {
                ServerCommunication.Instance.SendAnalyticsEvent("GPG", "LoginFailure", string.Empty, 0);
                GetTimeFromServer();
            }
        });
#else
        GetTimeFromServer();
#endif
    }

    void OnSendGoogleInformation(WWW www, int handle) {
        PlayerPrefs.SetString("GPGId", Social.localUser.id);
        PlayerPrefs.SetString("GPGUserName", Social.localUser.userName);
        PlayerPrefs.Save();
        try {
            JSONNode json = JSON.Parse(www.text);
            if (json != null) {
                if (json["existing_guuid"] != null) {
                    UnityEngine.Events.UnityAction UseExisting = () => {
                        LinkDeviceToGooglePlay((string)json["existing_guuid"]);
                        GetTimeFromServer();
                        // This is for no reset
                        if (json["existing_username"] != null && json["existing_username"].Value != null) {
                            Account.SetChosenName((string)json["existing_username"]);
                        }
                    };

                    UnityEngine.Events.UnityAction ResetExisting = () => {
                        ServerCommunication.Instance.SendForcedGoogleInformation(Social.localUser.userName, Social.localUser.id);
                        GetTimeFromServer();
                    };

                    GenericDialogs.ShowGenericCancelOKDialog(
                        string.Format(TextManager.GetText("GPGIdExists", string.Empty), Social.localUser.userName),
                        string.Empty,
                        string.Empty,
                        // Okay
                        UseExisting,
                        // Cancel
                        ResetExisting);
                }
                else if (json["success"] != null) {
                    GetTimeFromServer();
                }
                else {
                    GetTimeFromServer();
                }
            }
            else {
                GetTimeFromServer();
            }
        }
        catch (Exception ex) {
            DebugLogError(ex.ToString());
            GetTimeFromServer();
        }
    }

    void LinkDeviceToGooglePlay(string guuid) {
        PlayerPrefs.SetString("ID", guuid);
        PlayerPrefs.Save();
    }

    void GetTimeFromServer() {
        ServerCommunication.Instance.GetServerTime((WWW www, int handle) => {
            if (www.error == null) {
                JSONNode json = JSON.Parse(www.text);
                if (json != null) {
                    if (json["serverTime"] != null) {
                        Instance.SetTimeOnServer(Extensions.FromUnixTime(long.Parse(json["serverTime"].Value)));
                    }
                }
                GetABSettings();
            }
            else {
                GenericDialogs.ShowGenericOKDialog(
                    TextManager.GetText("ConnectionError", string.Empty),
                    TextManager.GetText("ConnectionErrorOk", string.Empty),
                    // ok
                    () => {
                        GetTimeFromServer();
                    });
            }
        });
    }

    IEnumerator InitAssetBundleManager() {
        // Point to the server URL
        AssetBundleManager.SetSourceAssetBundleURL(ASSET_BUNDLE_URL);
        // Initializing the AssetBundleManager may require some time to complete

        AssetBundleLoadManifestOperation request = AssetBundleManager.Initialize();

        if (request != null) {
            yield return StartCoroutine(request);
        }

        while (!AssetBundleManager.HasManifest()) {
            RetryLoadManifest = false;

            GenericDialogs.ShowGenericOKDialog("Cannot connect to the server. Retry?", "Yes", () => { OnPressedYes(); });

            while (!RetryLoadManifest) {
                yield return null;
            }

            AssetBundleLoadManifestOperation retryRequest = AssetBundleManager.LoadAssetBundleManifest();
            yield return StartCoroutine(retryRequest);
        }
    }

    public void LoadSoundAssetBundles(RequiredAssetBundles assetBundles) {
        assetBundles.AddAssetBundle("sounds-music");
        assetBundles.AddAssetBundle("sounds-ui");
    }

    private void GetABSettings() {
        ServerCommunication.Instance.GetABSettings(OnReceivedABSettings);
    }

    private void OnReceivedABSettings(WWW www, int handle) {
        if (www.error == null) {
            try {
                JSONNode json = JSON.Parse(www.text);
                if (json != null) {
                    ABTest.LoadFromJSON(json.AsObject);
                }
            }
            catch (Exception ex) {
                DebugLogError(ex.ToString());
            }
            ServerCommunication.Instance.SendAnalyticsEvent("AB", "init", string.Empty, ABTest.GetID());
            StartUp();
        }
        else {
            GenericDialogs.ShowGenericOKDialog(
                TextManager.GetText("ConnectionError", string.Empty),
                TextManager.GetText("ConnectionErrorOk", string.Empty),
                // ok
                () => {
                    GetABSettings();
                });
        }
    }

    private void StartUp() {
        SaveGameManager.Load();
        EnergyManager.QueryEnergy();
        TokenManager.QueryTokens();
        ShopDatabase.Instance.LoadPurchasedItems();
        CanPollChat = true;
    }

    void OnPressedYes() {
        RetryLoadManifest = true;
    }

    void Update() {
        GameStateManager.Update();

        if (CanSaveGame && FramesUntilSaving > 0) {
            --FramesUntilSaving;
            if (FramesUntilSaving == 0) {
                SaveGame();
                FramesUntilSaving = -1;
            }
        }

        ConversationManager.Instance.Update();

        if (CanPollChat && Time.realtimeSinceStartup >= ChatManager.Instance.NextChatPollTime && ChatManager.Instance.ChatHandle < 0) {
            PollChat();
        }
    }


    void PollChat() {
        ChatManager.Instance.LastChatPollTime = Time.realtimeSinceStartup;
        ChatManager.Instance.ChatHandle = ServerCommunication.Instance.GetChatMessages(ServerCommunication.Instance.GetChatMessageQuery(100, ChatManager.Instance.ChatCursor), (WWW www, int handle) => {
            if (handle == ChatManager.Instance.ChatHandle) {
                ChatManager.Instance.ChatHandle = -1;
                if (!ChatManager.Instance.Parse(www, HandleCustomChatMessages)) {
                    // there was an error parsing the response: try again in a bit
                    ChatManager.Instance.NextChatPollTime = Time.realtimeSinceStartup + 1f;
                }
                ChatManager.Instance.ChatCursor = ChatManager.Instance.LastIndex;
            }
        });
    }

    void HandleCustomChatMessages(JSONClass json) {
        try {
            if (json["syst"] != null) {
                if (json["syst"]["incomingFriendRequests"] != null) {
                    NumberOfIncomingFriendRequests = json["syst"]["incomingFriendRequests"].AsInt;
                }
            }
        } catch (Exception ex) {
            DebugLogError(ex);
        }
    }

    public void SetNumberOfIncomingFriendRequests(int number) {
        NumberOfIncomingFriendRequests = number;
    }

    public void EntryAction(GameStateEnum entering) {
        switch (entering) {
            default:
                break;
        }
    }

    public void ExitAction(GameStateEnum leaving) {
        switch (leaving) {
            default:
                break;
        }
    }

    public void LoopAction(GameStateEnum state) {
        switch (state) {
            case GameStateEnum.BATTLE:
            case GameStateEnum.LOADING_ASSETS:
            case GameStateEnum.INIT:
                break;
            default:
                if (Periodic(0.5f)) {
                    EnergyManager.ShowEnergy();
                }

                if (Periodic(5f)) {
                    TokenManager.ShowToken();
                }
                break;
        }
    }

    void OnApplicationQuit() {
        if (CanSaveGame) {
            SaveGame();
        }
    }

    void OnApplicationPause(bool paused) {
        DateTime dt = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
        float currTime = Convert.ToSingle((DateTime.UtcNow - dt).TotalSeconds);
        if (paused) {
            PlayerPrefs.SetFloat("LastPlayed", currTime);
            PlayerPrefs.Save();

            if (CanSaveGame) {
                SaveGame();
            }
        }
        else {
            // Count sessions
            SessionCount = PlayerPrefs.GetInt("SessionCount", 1);
            if (PlayerPrefs.HasKey("LastPlayed")) {
                float lastTime = PlayerPrefs.GetFloat("LastPlayed");
                if (currTime - lastTime > SESSION_CUT_OFF) // The deltaTime of session spanning is larger than session cut off.
                {
                    ++SessionCount; // It's a separate session, add one to SessionCount.
                    PlayerPrefs.SetInt("SessionCount", SessionCount);
                    PlayerPrefs.SetFloat("LastPlayed", currTime);
                    PlayerPrefs.Save();
                }
            }
        }

        if (!paused) {
            RestoreRenderTextures();
        }
    }

    /// <summary>
    /// Returns the sessionCount
    /// </summary>
    /// <returns></returns>
    public int GetSessionCount() {
        if (SessionCount < 1) {
            SessionCount = PlayerPrefs.GetInt("SessionCount", 1);
        }
        return SessionCount;
    }

    public void SetState(GameStateEnum newState) {
        GameStateManager.SetState(newState);
    }

    void Cheats() {
        if (Application.isEditor && Input.GetKey(KeyCode.BackQuote)) {
            if (Input.GetKeyUp(KeyCode.Alpha4)) {
                int num = 1000;
                if (Input.GetKey(KeyCode.LeftShift)) {
                    num = 10000;
                }
                foreach (object type in Enum.GetValues(typeof(ResourceType))) {
                    Player.AddResources((ResourceType)((int)type), num);
                }
            }

            if (Input.GetKeyUp(KeyCode.Alpha5)) {
                int num2 = 1000;
                if (Input.GetKey(KeyCode.LeftShift)) {
                    num2 = 10000;
                }
                foreach (object type in Enum.GetValues(typeof(ResourceType))) {
                    Player.AddResources((ResourceType)((int)type), -num2);
                }
            }

            // 'a' for ability
            if (Input.GetKeyUp(KeyCode.A)) {
                AbilityDatabase.Instance.UnlockAll();
            }

            // 'b' for bump ability
            if (Input.GetKeyUp(KeyCode.B)) {
                AbilityDatabase.Instance.RankUpAll();
            }

            // 'e' for energy
            if (Input.GetKeyUp(KeyCode.E)) {
                Player.Instance.AddResources(ResourceType.GEMS, EnergyManager.Instance.RefillCost);
                EnergyManager.Instance.RefillEnergy();
            }

            // 'g' for god mode
            if (Input.GetKeyUp(KeyCode.G)) {
                GodMode = !GodMode;
                DebugLog(String.Format("Toggled god mode to {0}", GodMode));
            }

            // 'l' for level up
            if (Input.GetKeyUp(KeyCode.L)) {
                foreach (Hero h in Player.GetHeroes()) {
                    h.LevelUp();
                }
            }

            // 'm' for missions
            if (Input.GetKeyUp(KeyCode.M)) {
                MissionManager.Instance.GetProgress("World", DifficultyTier.NORMAL).Update(10, 10);
                MissionManager.Instance.GetProgress("World", DifficultyTier.HARD).Update(10, 10);
                MissionManager.Instance.GetProgress("World", DifficultyTier.VERY_HARD).Update(10, 10);
            }

            // 'p' for print
            if (Input.GetKeyUp(KeyCode.P)) {
                List<Hero> currentParty = Player.GetCurrentParty();
                DebugLog(String.Format("Current Party: Hero1: {0}, Hero2: {1}, Hero3: {2}", currentParty[0].GetName(), currentParty[1].GetName(), currentParty[2].GetName()));
            }

            // 'r' for reset
            if (Input.GetKey(KeyCode.R)) {
                if (Input.GetKey(KeyCode.LeftShift)) {
                    if (Input.GetKeyUp(KeyCode.Y)) {
                        ResetGame();
                        DebugLog("Game wiped! Please restart");
                    }
                }
            }

            // 't' for tutorial
            if (Input.GetKeyUp(KeyCode.T)) {
                StartTutorial();
            }

            // 'u' for unlock all
            if (Input.GetKeyUp(KeyCode.U)) {
                foreach (Hero h in Player.GetHeroes()) {
                    Player.UnlockHero(h);
                }
            }

            // 'x' for xp boost
            if (Input.GetKeyUp(KeyCode.X)) {
                if (Input.GetKey(KeyCode.LeftShift)) {
                    Player.AddXPToParty(10000);
                }
                else {
                    Player.AddXPToParty(1000);
                }
            }
        }
    }

    public void ScheduleSaveGame() {
        if (FramesUntilSaving != 0) {
            FramesUntilSaving = FRAMES_BEFORE_SAVING;
        }
    }

    public void SaveGame() {
        if (CanSaveGame) {
            try {
                SaveGameManager.Save();
            }
            catch (InvalidHashException ex) {
                GenericDialogs.ShowGenericOKDialog("Your game could not be saved.", "Ok", null);
            }
        }
    }

    public void ResetGame() {
        SaveGameManager.Reset();
        CanSaveGame = false;
        PlayerPrefs.DeleteAll();
    }

    public void LoadFromJSON(JSONNode json) {
        Player.LoadFromJSON(json["player"]);
        MissionManager.Instance.LoadFromJSON(json["missions"]);
        if (json["flags"] != null) {
            StuffDoneFlags.LoadFromJSON(json["flags"].AsObject);
        }
        if (json["shop"] != null) {
            ShopDatabase.Instance.LoadFromJSON(json["shop"].AsObject);
        }
    }

    public void OnLoadedSavegame() {
        MainMenuLogic.Instance.ShowResources();
        EnergyManager.Instance.ShowEnergy();
        MainMenuLogic.Instance.UpdateDisplayedNewCounts();
        ShopDatabase.Instance.OnLoadedSavegame();
        ServerCommunication.Instance.EnterGroupChat();


        if (!MissionManager.Instance.HasCompletedMission("World", 0, 0, DifficultyTier.NORMAL)) {
            StartTutorial();
        }
        else {
            Instance.SetState(GameStateEnum.MISSIONS);
        }
    }

    public void InitFirstTime() {
        Player.Instance.InitFirstTime();
        MissionManager.Instance.InitFirstTime();
    }

    void StartTutorial() {
        Instance.LoadScene(
            WorldDatabase.Instance.Get("World").GetZone(0).GetMission(0).GetScenerySceneName(),
            true,
            () => {
                MissionManager.Instance.StartMission(WorldDatabase.Instance.Get("World"), 0, 0, DifficultyTier.NORMAL);
                SetState(GameStateEnum.BATTLE);
            },
            // OnFailure
            () => {
                GenericDialogs.ShowGenericOKDialog(
                    TextManager.GetText("CouldNotLoadTutorial"),
                    TextManager.GetText("CouldNotLoadTutorialOk"),
                    () => { StartTutorial(); });
            });
    }

    public JSONNode SaveToJSON() {
        JSONNode json = new JSONClass();
        json["version"].Value = GameLogic.VERSION;
        json["player"] = Player.SaveToJSON();
        json["missions"] = MissionManager.Instance.SaveToJSON();
        json["flags"] = StuffDoneFlags.SaveToJSON();
        json["shop"] = ShopDatabase.Instance.SaveToJSON();
        return json;
    }

    public int GetXPNeededForLevel(int level) {
        if (level < 1) {
            level = 1;
        }
        if (level >= GameLogic.MAX_HERO_LEVEL) {
            level = GameLogic.MAX_HERO_LEVEL;
        }

        if (level > XpNeededPerLevel.Length) { level = XpNeededPerLevel.Length; }

        return XpNeededPerLevel[level - 1];
    }

    [Obsolete("GenerateCombatStats is deprecated because it uses the old exponential curves, please use CalculateInitialStatsFromLevel25Stats instead.")]
    public static Stats GenerateCombatStats(int level, float attackRate, float attackWeight = 1f, float physicalAttackMultiplier = 1f, float scienceAttackMultiplier = 1f) {
        const float BASIC_HITPOINTS = 100f;
        const float BASIC_ENEMY_MULTIPLIER = 5f;
        const float BASIC_DEGENERATION = 500f;

        float hitpoints = BASIC_HITPOINTS * Mathf.Pow(25, (float)(level - 1) / 24f);
        float defense = hitpoints / BASIC_ENEMY_MULTIPLIER;
        float hpPowerLevel = Mathf.Pow(0.4f, defense / BASIC_DEGENERATION);
        float hpMod = hpPowerLevel * hitpoints;
        float basePower = hitpoints * attackWeight / BASIC_ENEMY_MULTIPLIER;
        float basicAttack = basePower / attackRate;

        Stats newStats = new Stats()
            .Set(Stat.HITPOINTS, hpMod / attackWeight)
            .Set(Stat.ATTACK, basicAttack * physicalAttackMultiplier)
            .Set(Stat.SCIENCE, basicAttack * scienceAttackMultiplier)
            .Set(Stat.ATTACK_SPEED, attackRate)
            .Set(Stat.DEFENSE, defense)
            .Set(Stat.RESISTANCE, defense);

        return newStats;
    }

    /**
     * Dependency Note:  If the progression of Hero levels changes, update this function.
     *
     * Level 1 gets initialFraction of the Level 25 values; hitpoints get a fixed 20%.
     */
    public static Stats CalculateInitialStatsFromLevel25Stats(float hp, float attack, float defense, float scienceAttack, float scienceDefense, float initialFraction = 0.15f) {
        return new Stats()
            .Set(Stat.HITPOINTS, hp * 0.2f)
            .Set(Stat.ATTACK, attack * initialFraction)
            .Set(Stat.DEFENSE, defense * initialFraction)
            .Set(Stat.SCIENCE, scienceAttack * initialFraction)
            .Set(Stat.RESISTANCE, scienceDefense * initialFraction);
    }

    public static Stats CalculateStatsPerLevel(float hp, float attack, float defense, float scienceAttack, float scienceDefense, float initialFraction = 0.15f) {
        float remainingFraction = 1f - initialFraction;
        return new Stats()
            .Set(Stat.HITPOINTS, hp * 0.8f / (MAX_HERO_LEVEL - 1))
            .Set(Stat.ATTACK, attack * remainingFraction / (MAX_HERO_LEVEL - 1))
            .Set(Stat.DEFENSE, defense * remainingFraction / (MAX_HERO_LEVEL - 1))
            .Set(Stat.SCIENCE, scienceAttack * remainingFraction / (MAX_HERO_LEVEL - 1))
            .Set(Stat.RESISTANCE, scienceDefense * remainingFraction / (MAX_HERO_LEVEL - 1));
    }

    public static float RollFloat(float min, float max, int stacks) {
        if (stacks <= 0) {
            stacks = 1;
        }

        float sum = 0;

        for (int i = 0; i < stacks; ++i) {
            sum += UnityEngine.Random.Range(min, max) / stacks;
        }

        return sum;
    }

    public float RefundRarityModifier(EquipmentRarity rarity) {
        switch (rarity) {
            default:
            case EquipmentRarity.COMMON:
                return 1f;
            case EquipmentRarity.UNCOMMON:
                return 1.1f;
            case EquipmentRarity.EXOTIC:
                return 1.25f;
            case EquipmentRarity.UNIQUE:
                return 1.5f;
            case EquipmentRarity.MYTHICAL:
                return 2f;
        }
    }

    // Returns true every r_sec seconds with the option of delta parameter
    // specify delta to offset initial periodic call
    public static bool Periodic(float r_sec, float r_delta = 0) {
        return Time.time - r_delta > Mathf.Ceil((Time.time - Time.deltaTime - r_delta) / r_sec) * r_sec;
    }

    public void LoadRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles, AssetLoadingCallback OnSuccess, AssetLoadingCallback OnFailure) {
        LoadRequiredAssetBundles(requiredAssetBundles.GetAssetBundleNames(), OnSuccess, OnFailure);
    }

    /*
     * OnSuccess is called when all assetBundles have been downloaded and cached.
     * OnFailure is called when there is a problem downloading one of the asset bundles.
     * The asset bundles may need to be loaded asynchronously from disk after they have been downloaded
     *    See AssetBundleManager.GetAssetBundle and https://docs.unity3d.com/Manual/InstantiatingPrefabsAsynchronously.html
     */
    public void LoadRequiredAssetBundles(List<string> assetBundleNames, AssetLoadingCallback OnSuccess, AssetLoadingCallback OnFailure) {
        string error;
        bool allDownloaded = AssetBundleManager.HasAllAssetBundlesCached(assetBundleNames, out error);

        if (WifiWarningEnabled && !allDownloaded && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork) {
            GenericDialogs.ShowGenericCancelOKDialog(
                TextManager.GetText("WifiWarning"),
                TextManager.GetText("WifiWarningOk"),
                TextManager.GetText("WifiWarningIgnore"),
                // Go back to WiFi
                () => {
                    LoadRequiredAssetBundles(assetBundleNames, OnSuccess, OnFailure);
                },
                // Continue over data
                () => {
                    WifiWarningEnabled = false;
                    StartCoroutine(CoroutineLoadRequiredAssetBundles(assetBundleNames, OnSuccess, OnFailure));
                });
        }
        else {
            StartCoroutine(CoroutineLoadRequiredAssetBundles(assetBundleNames, OnSuccess, OnFailure));
        }
    }

    public IEnumerator CoroutineLoadRequiredAssetBundles(List<string> assetBundleNames, AssetLoadingCallback OnSuccess, AssetLoadingCallback OnFailure) {
        // start loading all necessary assets
        string error = null;
        for (int i = 0; i < assetBundleNames.Count; ++i) {
            if (!AssetBundleManager.HasAssetBundle(assetBundleNames[i], out error)) {
                AssetBundleManager.LoadAssetBundle(assetBundleNames[i], false);
            }
        }

        // wait until all assets loaded
        while (true) {
            UIManager.Instance.SetCanvasBarFill("LoadingDialog/LoadingBar", AssetBundleManager.GetProgress(assetBundleNames));
            if (AssetBundleManager.HasAllAssetBundles(assetBundleNames, out error)) {
                OnSuccess.Invoke();
                yield break;
            }
            // some error occured
            if (error != null) {
                OnFailure.Invoke();
                yield break;
            }

            yield return null;
        }
    }

    public RenderTexture MakeRenderTexture(int width, int height, params Component[] components) {
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        renderTextures.Add(new RenderTextureStruct(width, height, renderTexture, components));
        if (components != null) {
            for (int i = 0; i < components.Length; ++i) {
                SetRenderTexture(renderTexture, components[i]);
            }
        }
        return renderTexture;
    }

    void SetRenderTexture(RenderTexture texture, Component component) {
        if (component is RawImage) {
            (component as RawImage).texture = texture;
        }
        else if (component is Camera) {
            (component as Camera).targetTexture = texture;
        }
    }

    void RestoreRenderTextures() {
        foreach (RenderTextureStruct rt in renderTextures) {
            rt.Texture.DiscardContents();
            Destroy(rt.Texture);
            rt.Texture = new RenderTexture(rt.Width, rt.Height, 24);
            if (rt.Components != null) {
                for (int i = 0; i < rt.Components.Length; ++i) {
                    SetRenderTexture(rt.Texture, rt.Components[i]);
                }
            }
        }
    }

    public void LoadScene(string sceneName, bool async = true, UnityEngine.Events.UnityAction onSuccess = null, UnityEngine.Events.UnityAction onFailure = null) {
        string extractedSceneName = sceneName;

        if (ResourceManager.GetAssetBundleFromPrefabName(sceneName, out string assetBundleName, out string extractedPrefabName)) {
            extractedSceneName = extractedPrefabName;
            //Ensure the asset bundle is downloaded
            if (!AssetBundleManager.HasAssetBundle(assetBundleName, out string error)) {
                RequiredAssetBundles bundlesSceneAssets = new RequiredAssetBundles();
                bundlesSceneAssets.AddAssetBundle(assetBundleName);
                MainMenuLogic.Instance.OpenDialog("LoadingDialog");
                Instance.LoadRequiredAssetBundles(bundlesSceneAssets,
                    OnSuccess: () => {
                        MainMenuLogic.Instance.CloseDialog("LoadingDialog");
                        LoadScene(sceneName, async, onSuccess, onFailure);
                    },
                    OnFailure: () => {
                        MainMenuLogic.Instance.CloseDialog("LoadingDialog");
                        onFailure?.Invoke();
                    });
                return;
            }
        }
        if (LoadedSceneName != extractedSceneName) {
            if (SceneBeingLoaded != extractedSceneName) {
                StopLoadingScene();
                OnSceneLoadSuccess = onSuccess;
                OnSceneLoadFailure = onFailure;
                SceneLoadingRoutine = StartCoroutine(LoadSceneRoutine(extractedSceneName, async));
            }
            else {
                if (onSuccess != null) {
                    if (OnSceneLoadSuccess != null)
                        OnSceneLoadSuccess = (UnityEngine.Events.UnityAction)Delegate.Combine(OnSceneLoadSuccess, onSuccess);
                    else
                        OnSceneLoadSuccess = onSuccess;
                }
                if (onFailure != null) {
                    if (OnSceneLoadFailure != null)
                        OnSceneLoadFailure = (UnityEngine.Events.UnityAction)Delegate.Combine(OnSceneLoadFailure, onFailure);
                    else
                        OnSceneLoadFailure = onFailure;
                }
            }
        }
        else {
            if (onSuccess != null) onSuccess();
        }
    }

    IEnumerator LoadSceneRoutine(string extractedSceneName, bool async) {

        SceneBeingLoaded = extractedSceneName;

        UnloadScene();

        if (async) {
            MainMenuLogic.Instance.OpenDialog("LoadingDialog");
            UnityEngine.AsyncOperation task = SceneManager.LoadSceneAsync(extractedSceneName, LoadSceneMode.Additive);
            while (!task.isDone) {
                UIManager.Instance.SetCanvasBarFill("LoadingDialog/LoadingBar", task.progress);
                yield return null;
            }
            MainMenuLogic.Instance.CloseDialog("LoadingDialog");
        }
        else {
            MainMenuLogic.Instance.OpenDialog("LoadingDialog");
            UIManager.Instance.SetCanvasBarFill("LoadingDialog/LoadingBar", 1f);
            yield return null; //wait for one frame so the screen can be displayed before we load(expensive operation)
            SceneManager.LoadScene(extractedSceneName, LoadSceneMode.Additive);
            yield return null;
            MainMenuLogic.Instance.CloseDialog("LoadingDialog");
        }

        Scene LoadedScene = SceneManager.GetSceneByName(extractedSceneName);
        if (LoadedScene.IsValid()) {
            LoadedSceneName = extractedSceneName;
            SetLoadedSceneActive();
            if (OnSceneLoadSuccess != null)
                OnSceneLoadSuccess();
            StopLoadingScene(false);
        }
        else {
            StopLoadingScene();
        }
    }

    void StopLoadingScene(bool isFailure = true) {
        if (SceneBeingLoaded == null) return;

        if (isFailure && OnSceneLoadFailure != null)
            OnSceneLoadFailure();

        OnSceneLoadFailure = null;
        OnSceneLoadSuccess = null;
        if (SceneLoadingRoutine != null)
            StopCoroutine(SceneLoadingRoutine);
        SceneLoadingRoutine = null;
        SceneBeingLoaded = null;
    }

    public void UnloadScene() {
        if (LoadedSceneName != null) {
            SetGameSceneActive();
            SceneManager.UnloadScene(LoadedSceneName);
            LoadedSceneName = null;
        }
    }

    public void SetGameSceneActive() {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Game"));
    }

    void SetLoadedSceneActive() {
        if (LoadedSceneName != null) {
            Scene LoadedScene = SceneManager.GetSceneByName(LoadedSceneName);
            if (LoadedScene.IsValid()) {
                SceneManager.SetActiveScene(LoadedScene);
            }
        }
    }

    public void SetTimeOnServer(DateTime time) {
        TimeOnServer = time;
        TimeOnServerOffset = Time.realtimeSinceStartup;
    }

    public DateTime GetTimeOnServer() {
        return TimeOnServer.AddSeconds(Time.realtimeSinceStartup - TimeOnServerOffset);
    }
}
