/*
 * Drives the battle screen's UI. Ability button clicks and Animator events are passed on to the
 * battle game state. The victory, defeat, pause, flee, revive, gem shop and arena result dialogs
 * are opened and closed here. Every dialog is shown by turning on the shared BattleDialogWindows
 * canvas group together with the dialog's own group, and closed by turning both off. On victory,
 * each hero's level and XP are read before rewards are granted, so one coroutine per hero can
 * animate its bar from the old values to the new ones while the return button stays disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class BattleLogic : MonoBehaviour
{
    // singleton
    private static BattleLogic _Instance;
    /// <summary>
    /// Looks up the component lazily on the UI object named BattleLogic. It stays null, and retries
    /// on the next access, when that object is missing. It also looks the object up again after the
    /// cached component was destroyed, since a destroyed Unity object tests false.
    /// </summary>
    public static BattleLogic Instance
    {
        get
        {
            if (!_Instance)
            {
                GameObject BattleLogicObject = UIManager.Instance.Find("BattleLogic");
                if (BattleLogicObject)
                {
                    _Instance = BattleLogicObject.GetComponent<BattleLogic>();
                }
            }
            return _Instance;
        }
    }

    public Camera BattleCamera;
    public Canvas BattleCanvas;
    public RawImage SceneryUI;

    public GameObject[] AbilityButtons;
    public GameObject AttackButtonActive;
    public Image[] AbilityImages;
    public Text[] AbilityTexts;
    public GameObject[] AbilityCosts;
    public Image[] AbilityCooldowns;
    public GameObject PauseButton;

    /// <summary>
    /// The payload is the button index as text, so "2" gives 2. int.Parse throws on non-numeric
    /// text. Clicks outside the BATTLE game state are ignored and play no sound.
    /// </summary>
    public void OnAbilityButtonClick(string payload)
    {
        int button = int.Parse(payload);
        if (GameLogic.Instance.GameState == GameStateEnum.BATTLE)
        {
            GetBattleGameState().OnAbilityButtonClick(button);

            SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
        }
    }

    /// <summary>
    /// The as cast yields null when the state found for BATTLE is not a BattleGameState.
    /// </summary>
    BattleGameState GetBattleGameState()
    {
        return GameLogic.Instance.GameStateManager.FindGameState(GameStateEnum.BATTLE) as BattleGameState;
    }
    #region Animations

    /// <summary>
    /// Animator event strings are passed on unchanged to the battle state.
    /// </summary>
    public void AnimationEventTrigger(string eventTrigger)
    {
        GetBattleGameState().AnimationEventTrigger(eventTrigger);
    }

    #endregion

    #region Battle End Dialogs

    /// <summary>
    /// initializes result dialog and calls loot granting methods
    /// </summary>
    public void OpenBattleWonDialogAndGrantRewards(List<LootItem> Loot)
    {
        // Hero icons collected here and the loot assets added later are loaded as one batch before
        // the reward list is filled.
        RequiredAssetBundles requiredAssetBundles = new RequiredAssetBundles ();
        var heroes = GameLogic.Instance.Player.GetCurrentParty();
        // Levels and XP are read before any reward is granted, so DisplayHeroXP can animate from
        // these values to the ones it reads afterwards.
        int[] oldLevels = new int[heroes.Count];
        int[] oldXp = new int[heroes.Count];
        //Collect Old Level and Xp values of the heroes
        for (var i = 0; i < heroes.Count; i++) {
            var hero = heroes [i];
            //add hero icons to required asset bundles
            string assetName = hero.GetIconName ();
            requiredAssetBundles.AddAsset (assetName);
            oldLevels [i] = hero.GetLevel ();
            oldXp [i] = hero.GetXP ();
        }

        //destroy old loot
        LootItems.ForEach(go =>
            {
                Destroy(go);

            });
        LootItems.Clear();

        //Grant Mission Rewards
        foreach (var item in Loot)
        {
            // Collect runs only on the items passed in. The dungeon results below are appended to
            // the caller's list after this loop, so Collect is not called on them here.
            item.Collect();
        }

        List<LootItem> result = MissionManager.Instance.FinishDungeonAndGrantRewards();

        Loot.AddRange(result);

        LootUtility.GetRequiredAssetBundles (requiredAssetBundles, Loot);

        //Open the Battle Won Dialog
        GameLogic.Instance.LoadRequiredAssetBundles(requiredAssetBundles, () => {
            FillBattleWonResultDialog(Loot);
        }, () => {
            FillBattleWonResultDialog(Loot);
        });
        OpenDialog ("BattleWonDialog");
        DisplayHeroXP (oldLevels, oldXp);
    }



    /// <summary>
    /// /FillBattleWonResultdialog: Method that populates the result dialog with the compressed loot
    /// </summary>
    public void FillBattleWonResultDialog(List<LootItem> lootResult)
    {
        //get battle won rewards canvas and spawn compressed loot items 
        GameObject battleWonRewards = UIManager.Instance.Find("BattleWonRewards");
        LootUtility.Populate(battleWonRewards, LootUtility.Compress(lootResult), true);
    }

    /// <summary>
    /// DisplayHeroXP: Enables the XP animation in the result dialog for the non-empty heroes
    /// </summary>
    /// <param name="oldLevels"></param>
    /// <param name="oldXp"></param>
    void DisplayHeroXP(int[] oldLevels, int[] oldXp)
    {
        // Stops any bars still animating from an earlier victory, so two coroutines never write to
        // the same hero's texts.
        StopRunningXpAnimations();
        var heroes = GameLogic.Instance.Player.GetCurrentParty();

        //Iterate over all heroes
        for (var i = 0; i < heroes.Count; i++)
        {
            var hero = heroes [i];
            // UI slots follow party positions by index: hero i uses BattleWonHero{i}, so the first
            // hero uses BattleWonHero0.
            GameObject BattleWonHero = UIManager.Instance.Find(String.Format("BattleWonHero{0}", i));

            //If the hero is empty, disable the visibility
            if (hero.GetUnlockStatus () == UnlockStatus.EMPTY)
            {
                UIManager.Instance.EnableObject(BattleWonHero, false);
            }
                //If the hero is occupied, enable the visibility and set the Texts with a animation
            else
            {
                UIManager.Instance.EnableObject(BattleWonHero, true);
                // The bar first shows the new XP fraction, so 30 of 120 needed gives 0.25.
                // XPGainRoutine runs up to its first yield inside StartCoroutine and resets the
                // bar to the old values at once.
                UIManager.Instance.SetCanvasBarFill(String.Format("BattleWonHero{0}/BattleWonXPBarHolder/BattleWonXPBar", i), hero.GetXP() / (float)GameLogic.Instance.GetXPNeededForLevel(hero.GetLevel()));
                GameObject Image = UIManager.Instance.Find(String.Format("BattleWonHero{0}/BattleWonHeroImage/Image", i));

                if(Image)
                {
                    string icon = hero.GetIconName();
                    // A null icon name leaves the slot's previous sprite in place.
                    if(icon != null)
                    {
                        Sprite HeroIcon = ResourceManager.Instance.LoadResource<Sprite>(icon);
                        UIManager.Instance.SetSprite(Image, HeroIcon);
                    }
                }
                // oldLevels and oldXp are indexed by party position, so the party must keep the
                // order and count it had when they were read.
                RunningXpAnimations.Add(StartCoroutine(XPGainRoutine(String.Format("BattleWonHero{0}/BattleWonHeroImage", i), String.Format("BattleWonHero{0}/BattleWonLevel", i), String.Format("BattleWonHero{0}/BattleWonXP", i), String.Format("BattleWonHero{0}/BattleWonXPBarHolder/BattleWonXPBar", i), String.Format("BattleWonHero{0}/BattleWonHeroLevelUp", i), oldLevels[i], oldXp[i], hero.GetLevel(), hero.GetXP())));
            }
        }
    }

    /// <summary>
    /// Also switches the looping XP sound off, because a stopped coroutine never reaches its own
    /// PlayXPSound(false).
    /// </summary>
    void StopRunningXpAnimations()
    {
        for (int i = 0; i < RunningXpAnimations.Count; i++)
        {
            StopCoroutine(RunningXpAnimations[i]);
        }
        SoundManager.Instance.PlayXPSound(false);
        RunningXpAnimations.Clear();
        FinishedXpAnimations = 0;
    }
    public void OpenBattleLostDialog()
    {
        // For arena missions the revive button is disabled and the flee button is relabelled with
        // the ToArenaAndFleeButton text.
        if(MissionManager.Instance.CurrentMission.IsArenaMission())
        {
            UIManager.Instance.EnableButton(UIManager.Instance.Find("BattleLostDialog/ReviveButton"), false);
            UIManager.Instance.SetCanvasText("ToWorldMapAndFleeButton/Text", TextManager.GetText("ToArenaAndFleeButton", ""));
        }
        else
        {
            UIManager.Instance.EnableButton(UIManager.Instance.Find("BattleLostDialog/ReviveButton"), true);
            UIManager.Instance.SetCanvasText("ToWorldMapAndFleeButton/Text", TextManager.GetText("ToWorldMapAndFleeButton", ""));
        }
        OpenDialog("BattleLostDialog");
    }

    public void OpenPauseDialog()
    {
        // Passes false to ContinueGame before the dialog shows. ContinueMissionButtonClick passes
        // true when the dialog is closed.
        GetBattleGameState().ContinueGame(false);
        OpenDialog("PauseDialog");
    }

    public void OpenConfirmFleeDialog()
    {
        OpenDialog("ConfirmFleeDialog");
    }
    public void OpenGemShopDialog()
    {
        // The revive confirmation is closed first. CloseDialog also hides BattleDialogWindows,
        // which OpenDialog at the end turns back on.
        CloseDialog(UIManager.Instance.Find("ConfirmReviveDialog"));

        var items = ShopDatabase.Instance.GetPremiumCurrencyItems();
        // Items are sorted by cost with ties broken by name, so the cheapest pack comes first.
        items = items.OrderBy(a => a.GetCost()).ThenBy(a => a.GetName()).ToList();

        GameObject parent = UIManager.Instance.Find("PurchaseGemsInBattleDialog/GemItems");
        // Entries from an earlier opening are destroyed, so repeated openings don't stack
        // duplicates.
        GemItems.ForEach(go =>
            {
                Destroy(go);

            });
        GemItems.Clear();
        foreach (IShopItem i in items)
        {
            // Items whose DisplayItem returns false are not spawned.
            if (i.DisplayItem())
            {

                GameObject shopObjectGO = ResourceManager.Instance.SpawnResource("Prefabs/Battle/UI/ShopListItem");
                shopObjectGO.transform.SetParent(parent.transform);
                // Scale and position are reset because SetParent with one argument keeps the
                // object's world transform.
                shopObjectGO.transform.localScale = GameLogic.AutoLocalScale;
                shopObjectGO.transform.localPosition = Vector3.zero;

                ShopObjectScript shopObject = shopObjectGO.GetComponent<ShopObjectScript>();
                shopObject.InitShopObject(shopObjectGO, i, BattleGameState.Instance);
                GemItems.Add(shopObjectGO);
            }
        }

        OpenDialog("PurchaseGemsInBattleDialog");
    }

    /// <summary>
    /// Turns on the shared BattleDialogWindows group as well as the named dialog's group.
    /// CloseDialog turns both off.
    /// </summary>
    void OpenDialog(string dialogName)
    {
        UIManager.Instance.ToggleCanvasGroup("BattleDialogWindows", true);
        UIManager.Instance.ToggleCanvasGroup(dialogName, true);
    }

    /// <summary>
    /// The group is found by the GameObject's name, so the object passed in must be named after its
    /// canvas group. This also hides BattleDialogWindows, so any dialog shown afterwards must go
    /// through OpenDialog again.
    /// </summary>
    public void CloseDialog(GameObject dialog)
    {
        UIManager.Instance.ToggleCanvasGroup("BattleDialogWindows", false);
        UIManager.Instance.ToggleCanvasGroup(dialog.name, false);
    }

    /// <summary>
    /// Unlike CloseDialog, this leaves BattleDialogWindows as it is.
    /// </summary>
    public void CloseArenaResultsDialog(GameObject dialog)
    {
        // this function exists because a clicked button can call this script only if the gameobject is a child

        UIManager.Instance.ToggleCanvasGroup(dialog.name, false);
    }
    
    /// <summary>
    /// Goes back to the revive confirmation. ReviveButtonClick rebuilds it from the current gem
    /// count, so gems bought meanwhile are counted.
    /// </summary>
    public void CloseGemsPurchaseDialog()
    {
        UIManager.Instance.ToggleCanvasGroup("PurchaseGemsInBattleDialog", false);
        ReviveButtonClick ();
    }

    /// <summary>
    /// The XP sound is stopped because the dialog can be closed before the XP animation ends.
    /// ReturnState is MISSIONS unless SetReturnState changed it.
    /// </summary>
    public void ToWorldMapButtonClick(GameObject dialog)
    {
        SoundManager.Instance.PlayXPSound(false);
        CloseDialog(dialog);
        GameLogic.Instance.SetState(ReturnState);

        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
    }

    public void ToWorldMapAndFleeButtonClick(GameObject dialog)
    {
        CloseDialog(dialog);
        // FleeDungeon receives 0 on this path from the defeat dialog, and 1 in
        // ConfirmFleeMissionButtonClick.
        MissionManager.Instance.FleeDungeon(0);
        GameLogic.Instance.SetState(ReturnState);

        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");
    }

    public void SetReturnState(GameStateEnum state)
    {
        ReturnState = state;
    }

    public void ReviveButtonClick()
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");

        string gemString = TextManager.GetText(ResourceType.GEMS.ToString(), "");
        int gemAmount = Player.Instance.GetResource(ResourceType.GEMS);
        // The threshold is a fixed REVIVE_COST of 10 gems. With 25 gems the text shows 25 and 15 left, and only
        // the confirm button is shown. With 4 gems it shows 4 and 6 missing, and only the buy-gems
        // button is shown.
        if (GameLogic.REVIVE_COST <= gemAmount)
        {
            UIManager.Instance.SetCanvasText("ConfirmReviveTitle", TextManager.GetText("ConfirmReviveTitle", ""));
            UIManager.Instance.SetCanvasText("ConfirmReviveCost", string.Format(TextManager.GetText("UpgradeCost", ""), gemString, gemAmount, gemAmount - GameLogic.REVIVE_COST));
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmReviveDialog/ConfirmButton"), true);
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmReviveDialog/BuyGemsButton"), false);
        }
        else
        {
            UIManager.Instance.SetCanvasText("ConfirmReviveTitle", TextManager.GetText("ConfirmReviveTitleNotEnough", ""));
            UIManager.Instance.SetCanvasText("ConfirmReviveCost", string.Format(TextManager.GetText("UpgradeCostNotEnough", ""), gemString, gemAmount, GameLogic.REVIVE_COST - gemAmount));
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmReviveDialog/ConfirmButton"), false);
            UIManager.Instance.EnableObject(UIManager.Instance.Find("ConfirmReviveDialog/BuyGemsButton"), true);
        }
        OpenDialog("ConfirmReviveDialog");
    }

    public void ConfirmReviveButtonClick(GameObject dialog)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");

        // Both the confirmation and the defeat dialog are closed before Revive is called, so no
        // dialog remains on screen.
        CloseDialog(dialog);
        CloseDialog(UIManager.Instance.Find("BattleLostDialog"));
        GetBattleGameState().Revive();
    }

    public void ContinueMissionButtonClick(GameObject dialog)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");

        CloseDialog(dialog);
        // Matches the ContinueGame(false) call made in OpenPauseDialog.
        GetBattleGameState().ContinueGame(true);
    }

    public void FleeMissionButtonClick(GameObject dialog)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");

        CloseDialog(dialog);
        // The pause dialog leads to the flee confirmation. CancelFleeMissionButtonClick goes back
        // through OpenPauseDialog, which calls ContinueGame(false) again.
        OpenConfirmFleeDialog();
    }

    public void CancelFleeMissionButtonClick(GameObject dialog)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");

        CloseDialog(dialog);
        OpenPauseDialog();
    }
    
    public void ConfirmFleeMissionButtonClick(GameObject dialog)
    {
        SoundManager.Instance.PlayUISound("assets://sounds-ui/button_beep_03");

        CloseDialog(dialog);
        MissionManager.Instance.FleeDungeon(1);
        // Always enters MISSIONS, not ReturnState.
        GameLogic.Instance.SetState(GameStateEnum.MISSIONS);
    }
    #endregion Battle End Dialogs

    /// <summary>
    /// Spawned loot objects, destroyed and cleared each time the victory dialog opens.
    /// </summary>
    List<GameObject> LootItems = new List<GameObject>();
    /// <summary>
    /// Handles of the XP bar coroutines, one per non-empty hero, kept so they can be stopped as a
    /// group.
    /// </summary>
    List<Coroutine> RunningXpAnimations = new List<Coroutine>();
    /// <summary>
    /// Number of XP bar coroutines from the current group that have reached their end.
    /// </summary>
    int FinishedXpAnimations = 0;
    /// <summary>
    /// The state entered when leaving through the world-map buttons.
    /// </summary>
    GameStateEnum ReturnState = GameStateEnum.MISSIONS;
    /// <summary>
    /// Shop entries spawned by OpenGemShopDialog, destroyed before each refill.
    /// </summary>
    List<GameObject> GemItems = new List<GameObject>();
    public Transform Holder;

    IEnumerator XPGainRoutine(string imageUIName, string levelTextUIName, string xpTextUIName, string xpBarUIName, string levelUIName, int oldLevel, int oldXp, int newLevel, int newXp)
    {
        int currentLevel = oldLevel;
        int currentXp = oldXp;
        int neededForLevel = GameLogic.Instance.GetXPNeededForLevel(currentLevel);
        // Uses integer division, so 201 needed gives 100 XP per second. Max keeps the rate at 1
        // when fewer than 2 XP are needed.
        int xpPerSecond = Mathf.Max(1, (neededForLevel / 2)); //Xp Per second = 50% of the needed empty space (complete bar in 2 seconds)

        bool done = false;

        //Set inital values
        UpdateXpText(xpTextUIName, currentXp, currentLevel);
        UpdateXpBar(xpBarUIName, currentXp, currentLevel);
        UpdateLevelText(levelTextUIName, currentLevel);
        // The return button stays disabled until the loop ends, so the dialog can't be left
        // through it mid-count.
        UIManager.Instance.EnableButton(UIManager.Instance.Find("BattleWonDialog/ToWorldMapButton"), false);
        // Real-time waits keep counting even when Time.timeScale is 0.
        yield return RealWaitForSeconds(1f); //Wait for initial dopamine

        //Start the animation loop
        while (!done)
        {
            // The sound is switched on every frame. The step below uses unscaled time, so 100 XP
            // per second at 0.016 s per frame adds ceil(1.6) = 2 XP.
            SoundManager.Instance.PlayXPSound(true);

            //update xp - at least +1 xp per update loop
            currentXp += Mathf.Max(1, Mathf.CeilToInt(Time.unscaledDeltaTime * xpPerSecond));

            //While there is more XP than needed for a level up, dump XP into the leveling up process
            while (currentLevel < newLevel && currentXp >= neededForLevel) 
            {
                // Clamps to a full bar so the level-up is drawn at 100%. Surplus XP from this
                // frame is not carried into the next level.
                currentXp = neededForLevel;

                //if leveling up, but not last level up
                if (currentLevel < newLevel)
                {
                    //play level up sound
                    SoundManager.Instance.PlayUISound("assets://sounds-ui/LevelUp3");

                    //update texts at full level xp
                    UpdateXpText(xpTextUIName, currentXp, currentLevel);
                    UpdateXpBar(xpBarUIName, currentXp, currentLevel);

                    //spawn level up anim
                    GameObject parentGO = UIManager.Instance.Find(levelUIName);
                    // A missing holder or prefab only skips the effect; the level still advances.
                    if(parentGO)
                    {
                        Transform parent = parentGO.transform;
                        GameObject levelUpGo = ResourceManager.Instance.SpawnResource("Prefabs/Battle/UI/LevelUp");
                        if (levelUpGo)
                        {
                            levelUpGo.transform.SetParent(parent, false);
                            // The effect lives 2 seconds, while the loop pauses 1 second before
                            // continuing.
                            Destroy(levelUpGo, 2f);
                        }
                    }

                    //move to next level
                    currentLevel++;
                    UpdateLevelText(levelTextUIName, currentLevel);
                    yield return RealWaitForSeconds(1f);
                }

                // Each new level starts empty, with its own requirement and fill rate. Going from
                // level 3 to level 5 passes through here twice.
                currentXp = 0;
                neededForLevel = GameLogic.Instance.GetXPNeededForLevel(currentLevel);
                xpPerSecond = Mathf.Max(1, (neededForLevel / 2));
            }

            //if reached new level and new xp, stop
            if ((currentLevel > newLevel) || (currentLevel == newLevel && currentXp >= newXp))
            {
                // Snaps to the exact targets, since the per-frame step can overshoot. For example,
                // old level 3 at 90 of 100 and new level 4 at 20: the bar fills to 100, the level
                // becomes 4, XP restarts at 0 and counts to at least 20, then is set to exactly
                // 20.
                currentLevel = newLevel;
                currentXp = newXp;
                done = true;
            }

            //update texts
            UpdateXpText(xpTextUIName, currentXp, currentLevel);
            UpdateXpBar(xpBarUIName, currentXp, currentLevel);

            // One step per frame.
            yield return null;
        }
        // Only reached when the loop finishes. For stopped routines, StopRunningXpAnimations
        // switches the sound off instead. The last routine of the group to finish does this.
        FinishedXpAnimations++;
        if (FinishedXpAnimations >= RunningXpAnimations.Count)
        {
            SoundManager.Instance.PlayXPSound(false);
            UIManager.Instance.EnableButton(UIManager.Instance.Find("BattleWonDialog/ToWorldMapButton"), true);
        }
    }

    /// <summary>
    /// Waits in unscaled real time. The caller yields on the returned Coroutine, so it resumes once
    /// that coroutine ends.
    /// </summary>
    Coroutine RealWaitForSeconds(float seconds)
    {
        return StartCoroutine(RealWaitForSecondsRoutine(seconds));
    }

    IEnumerator RealWaitForSecondsRoutine(float seconds)
    {
        float endTime = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }
    }

    void UpdateLevelText(string levelTextUIName, int currentLevel)
    {
        UIManager.Instance.SetCanvasText(levelTextUIName, string.Format(TextManager.GetText("DisplayStatLVLLong"), currentLevel.ToString()));
    }

    void UpdateXpText(string xpTextUIName, int currentXp, int currentLevel)
    {
        // The maximum shown is the requirement of the level passed in, matching the bar's
        // denominator.
        UIManager.Instance.SetCanvasText(xpTextUIName, string.Format(TextManager.GetText("DisplayStatXPLong"), currentXp.ToString(), GameLogic.Instance.GetXPNeededForLevel(currentLevel)));
    }

    void UpdateXpBar(string xpBarUIName, int currentXp, int currentLevel)
    {
        // The fraction of the level filled, so 50 of 200 gives 0.25.
        UIManager.Instance.SetCanvasBarFill(xpBarUIName, currentXp / (float)GameLogic.Instance.GetXPNeededForLevel(currentLevel));
    }

    /// <summary>
    /// No dialog opens unless points, pointsTotal, multiplier and usedMultiplier are all present.
    /// Any exception while parsing or filling the texts is caught, and the dialog then stays
    /// closed.
    /// </summary>
    public void DisplayGainedArenaPoints(WWW www)
    {
        try
        {
            JSONNode n = JSON.Parse(www.text);
            if (n != null && n["points"] != null && n["pointsTotal"] != null && n["multiplier"] != null && n["usedMultiplier"] != null)
            {
                UIManager.Instance.SetCanvasText("ArenaResultsTitle", string.Format(TextManager.GetText("ArenaResultsTitle"), n["points"].AsInt));
                // Base points are points divided by usedMultiplier using integer division, so 30
                // at ×3 shows 10, 3 and 30. A usedMultiplier of 0 throws DivideByZeroException,
                // which the catch swallows.
                UIManager.Instance.SetCanvasText("ArenaResultsEarnedPoints", string.Format(TextManager.GetText("ArenaResultsEarnedPoints"), (n["points"].AsInt / n["usedMultiplier"].AsInt), n["usedMultiplier"].AsInt, n["points"].AsInt));
                // When the two multipliers differ, both are shown, usedMultiplier first.
                if (n["multiplier"].AsInt != n["usedMultiplier"].AsInt)
                {
                    UIManager.Instance.SetCanvasText("ArenaResultsCurrentMultiplier", string.Format(TextManager.GetText("ArenaResultsCurrentMultiplierChanged"), n["usedMultiplier"].AsInt, n["multiplier"].AsInt));
                }
                else
                {
                    UIManager.Instance.SetCanvasText("ArenaResultsCurrentMultiplier", string.Format(TextManager.GetText("ArenaResultsCurrentMultiplier"), n["multiplier"].AsInt));
                }
                // Only the presence of maxedMult matters, not its value.
                if (n["maxedMult"] != null)
                {
                    UIManager.Instance.EnableObject(UIManager.Instance.Find("ArenaResultsCurrentMultiplierMax"), true);
                }
                else
                {
                    UIManager.Instance.EnableObject(UIManager.Instance.Find("ArenaResultsCurrentMultiplierMax"), false);
                }
                // The previous total is pointsTotal minus points, so 130 and 30 show 100 before
                // and 130 now.
                UIManager.Instance.SetCanvasText("ArenaResultsCurrentPoints", string.Format(TextManager.GetText("ArenaResultsCurrentPoints"), (n["pointsTotal"].AsInt - n["points"].AsInt), n["pointsTotal"].AsInt));

                OpenDialog("ArenaResultDialog");
            }
        }
        catch (Exception)
        {
        }
    }
}
