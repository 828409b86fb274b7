/*
 * Walks the main menu screens through MainMenuLogic's click handlers and tile OnPointerClick
 * calls, checking both the UI and the model after each action. Go switches screens and waits for
 * the matching game state; Restart reloads the same player in MISSIONS, so assertions made after
 * it check saved data. Tiles lists one component per child of a named UI list, in sibling order,
 * and Open reads a dialog's own active flag. The party and shop tests spend resources through the
 * screens, then compare amounts before and after a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static MainMenuLogic Menu => MainMenuLogic.Instance;
    static Player P => Player.Instance;


    /// <summary>
    /// The button name also serves as RunUntil's failure message, so a timeout shows which screen
    /// did not open.
    /// </summary>
    static void Go(string button, GameStateEnum state)
    {
        Menu.OnMainMenuButtonClick(button);
        Assert.True(TestGame.RunUntil(() => TestGame.State == state, 5), button);
    }

    static void Restart()
    {
        // The game runs for 2 before the restart; the keepPlayer restart then reloads the existing
        // player instead of creating a new one.
        TestGame.RunFor(2);
        TestGame.StartIn(GameStateEnum.MISSIONS, true);
    }

    /// <summary>
    /// Children are read in sibling order, so Last() is the last tile in the list.
    /// </summary>
    static T[] Tiles<T>(string list) where T : Component =>
        UIManager.Instance.Find(list).transform.Cast<Transform>().Select(t => t.GetComponent<T>()).ToArray();

    /// <summary>
    /// activeSelf is the object's own flag; it does not consider whether the dialog's parents are
    /// active.
    /// </summary>
    static bool Open(string dialog) => UIManager.Instance.Find(dialog).activeSelf;

    [Fact]
    public void HomeAndHeroesScreensShowTheHeroesAndAHerosInfo()
    {
        TestGame.StartReturning();
        Go("Home", GameStateEnum.HOME);
        var mid = UIManager.Instance.Find("HomeMidHeroHolder").GetComponent<HeroObjectScript>();
        Assert.Equal("Agent", mid.Hero.GetNameKey());
        // Clicking the middle hero opens the info dialog, and the name label shows that hero's
        // GetName.
        mid.OnPointerClick(null);
        Assert.True(Open("HeroInfoDialog"));
        Assert.Equal(mid.Hero.GetName(), UIManager.Instance.GetComponent<Text>("HeroInfoHeroName").text);
        Menu.CloseDialog("HeroInfoDialog");

        Go("Heroes", GameStateEnum.HEROES);
        var tiles = Tiles<HeroObjectScript>("HeroesList");
        // The list shows one tile per hero whose unlock status is not HIDDEN.
        Assert.Equal(P.GetHeroes().Count(h => h.GetUnlockStatus() != UnlockStatus.HIDDEN), tiles.Length);
        tiles.Last().OnPointerClick(null);
        Assert.True(Open("HeroInfoDialog"));
        Assert.Equal(tiles.Last().Hero.GetName(), UIManager.Instance.GetComponent<Text>("HeroInfoHeroName").text);
    }

    [Fact]
    public void PartyUpgradesEquipsAndDestroysForTheirCostsAndSaves()
    {
        TestGame.StartReturning();
        // These collected items give the screens a weapon to upgrade and destroy, an ability to
        // level, and a second weapon to equip.
        new WeaponLootItem("CommonHuntingRifle1").Collect();
        new AbilityLootItem("ChargedShot").Collect();
        new WeaponLootItem("CommonBlueRifle1").Collect();
        var rifle = P.GetOwnedWeapons()["CommonHuntingRifle1"];

        Go("Party", GameStateEnum.PARTY);
        TestGame.RunFor(0.2f);
        Tiles<EquipmentObjectScript>("EquipmentList").Single(t => t.Equipment == rifle).OnPointerClick(null);
        Menu.OnPartyScreenObjectClick("Upgrade");
        Assert.True(Open("ConfirmEquipmentUpgradeDialog"));
        // The first confirmed upgrade leaves the rifle at level 1, since no orichalcum has been
        // added yet.
        Menu.OnPartyScreenObjectClick("UpgradeEquipment");
        Assert.Equal(1, rifle.GetLevel());
        P.AddResources(ResourceType.ORICHALCUM, 30);
        Menu.OnPartyScreenObjectClick("UpgradeEquipment");
        // After 30 is added, the upgrade costs 10, leaving 20.
        Assert.Equal((2, 20), (rifle.GetLevel(), P.GetResource(ResourceType.ORICHALCUM)));

        Menu.OnPartyScreenObjectClick("SwitchTab Abilities");
        TestGame.RunFor(0.2f);
        var tile = Tiles<EquipmentObjectScript>("EquipmentList").Single(t => t.Ability.GetNameKey() == "ChargedShot");
        var costs = tile.Ability.GetResourceCosts();
        Assert.Contains(costs, c => c.GetResourceType() == ResourceType.GOLD);
        // The amounts held before topping up; after the upgrade they must return to these values,
        // which shows that exactly the listed costs were spent.
        var had = costs.Select(c => P.GetResource(c.GetResourceType())).ToList();
        foreach (var c in costs) P.AddResources(c.GetResourceType(), c.GetAmount());
        tile.OnPointerClick(null);
        Menu.OnPartyScreenObjectClick("Upgrade");
        Menu.OnPartyScreenObjectClick("UpgradeAbility");
        Assert.Equal(2, tile.Ability.GetLevel());
        Assert.Equal(had, costs.Select(c => P.GetResource(c.GetResourceType())));

        Go("Missions", GameStateEnum.MISSIONS);
        Menu.OnMissionsScreenObjectClick("Battle 0");
        TestGame.RunFor(1);
        Menu.OnPreparationObjectClick("Weapon 1");
        var starter = P.GetCurrentParty()[1].GetWeapon();
        // SocialTests.PrivateField reads each tile's non-public Weapon field to find the blue
        // rifle's tile.
        Tiles<WeaponLoadoutObjectScript>("SelectionHolder/Holder/List").Single(t => SocialTests.PrivateField<Weapon>(t, "Weapon").GetNameKey() == "CommonBlueRifle1").OnPointerClick(null);
        Menu.OnPartyScreenObjectClick("UseEquipment");
        Assert.Equal("CommonBlueRifle1", P.GetCurrentParty()[1].GetWeapon().GetNameKey());
        // The replaced weapon is no longer in use by any hero.
        Assert.Null(P.GetHeroUsingEquipment(starter)); // no teaser hero's weapon shares its id
        Menu.OnPreparationObjectClick("Close");

        Go("Party", GameStateEnum.PARTY);
        TestGame.RunFor(0.2f);
        Tiles<EquipmentObjectScript>("EquipmentList").Single(t => t.Equipment == rifle).OnPointerClick(null);
        Menu.OnPartyScreenObjectClick("Destroy");
        Assert.True(Open("ConfirmEquipmentDestroyDialog"));
        Menu.OnPartyScreenObjectClick("DestroyEquipment");
        // 20 were left after the upgrade; destroying also removes the weapon's key from the owned
        // weapons.
        Assert.Equal(20 + 9, P.GetResource(ResourceType.ORICHALCUM));  // (10 + 25) / 4, rounded up
        Assert.False(P.GetOwnedWeapons().ContainsKey("CommonHuntingRifle1"));

        // The destroy refund, the equipped weapon and the ability level must all survive the
        // reload.
        Restart();
        Assert.Equal(29, P.GetResource(ResourceType.ORICHALCUM));
        Assert.Equal("CommonBlueRifle1", P.GetCurrentParty()[1].GetWeapon().GetNameKey());
        Assert.Equal(2, P.GetOwnedAbilities().Values.Single(a => a.GetNameKey() == "ChargedShot").GetLevel());
        Assert.False(P.GetOwnedWeapons().ContainsKey("CommonHuntingRifle1"));
    }

    [Fact]
    public void ShopListsItsOffersAndALotteryPaysDrawsAndOpensTheChest()
    {
        TestGame.StartReturning();
        Go("Shop", GameStateEnum.SHOP);
        TestGame.RunFor(0.5f);
        var ids = Tiles<ShopObjectScript>("ShopList").Select(t => t.Item.GetID()).ToList();
        // The first three offers are the two free lotteries and the gold lottery, in this order.
        Assert.Equal(new[] { "FreeLotteryItem1", "FreeLotteryItem2", "GoldLotteryItem1" }, ids.Take(3));
        Assert.Equal(3, ids.Count(i => i.StartsWith("abilityRotation_")));
        Assert.DoesNotContain("PremiumLotteryItem2", ids);  // its offer ended in 2016

        P.AddResources(ResourceType.GOLD, 2500);
        int gold = P.GetResource(ResourceType.GOLD), ranks = P.GetOwnedWeapons().Values.Sum(w => w.GetRank());
        Tiles<ShopObjectScript>("ShopList").Single(t => t.Item.GetID() == "GoldLotteryItem1").OnPointerClick(null);
        Assert.True(Open("ConfirmLotteryDialog"));
        // Confirming the gold lottery takes 2500 gold and adds one weapon rank.
        Menu.PurchaseItem(UIManager.Instance.Find("ConfirmLotteryDialog"));
        Assert.Equal(gold - 2500, P.GetResource(ResourceType.GOLD));
        Assert.Equal(ranks + 1, P.GetOwnedWeapons().Values.Sum(w => w.GetRank()));
        var holder = UIManager.Instance.Find("LotteryResultHolder").transform;
        // The wait holds until the game is in CHEST, the result dialog is open and at least one
        // result is shown; the next line then requires exactly one.
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.CHEST && Open("LotteryResultDialog") && holder.childCount > 0, 10));
        Assert.Equal(1, holder.childCount);
        Menu.OnShopObjectClick("CloseLotteryResult");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.SHOP, 5));

        var free = Tiles<ShopObjectScript>("ShopList").Single(t => t.Item.GetID() == "FreeLotteryItem1");
        free.OnPointerClick(null);
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.CHEST, 5));
        Menu.OnShopObjectClick("CloseLotteryResult");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.SHOP, 5));
        // A second click on the same free lottery stays in SHOP and it can no longer be bought, so
        // it allows a single draw.
        free.OnPointerClick(null);
        TestGame.RunFor(1);
        Assert.Equal(GameStateEnum.SHOP, TestGame.State);
        Assert.False(free.Item.CanPurchase());

        Menu.CloseDialog("LotteryResultDialog");
        gold = P.GetResource(ResourceType.GOLD); // the free draw may have paid gold
        var premium = ShopDatabase.Instance.Get("PremiumLotteryItem2");
        // Without enough currency, the premium lottery opens the not-enough dialog instead of the
        // confirm dialog, and a direct Purchase fails without spending gold.
        premium.ConfirmPurchase();
        Assert.True(Open("NotEnoughCurrencyDialog"));
        Assert.False(Open("ConfirmLotteryDialog"));
        Assert.False(premium.Purchase());
        Assert.Equal(gold, P.GetResource(ResourceType.GOLD));

        Restart();
        Assert.Equal(gold, P.GetResource(ResourceType.GOLD));
        Assert.Equal(ranks + 1, P.GetOwnedWeapons().Values.Sum(w => w.GetRank()));
        // After the reload the used free lottery stays spent, while the second free lottery is
        // still available.
        Assert.False(ShopDatabase.Instance.Get("FreeLotteryItem1").CanPurchase());
        Assert.True(ShopDatabase.Instance.Get("FreeLotteryItem2").CanPurchase());
    }

    [Fact]
    public void AnnouncementsAreListed()
    {
        TestGame.StartReturning();
        Go("Home", GameStateEnum.HOME);
        Menu.OnHomeScreenObjectClick("Announcements");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.ANNOUNCEMENTS, 5));
        // The list shows one child per announcement in the database.
        Assert.Equal(AnnouncementDatabase.Instance.GetAnnouncements().Count, UIManager.Instance.Find("AnnouncementsList").transform.childCount);
    }

    [Fact]
    public void SettingsKeepTheVolumeAcrossARestartAndResetStartsANewPlayer()
    {
        TestGame.StartReturning();
        Go("Home", GameStateEnum.HOME);
        Menu.OnHomeScreenObjectClick("Settings");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.SETTINGS, 5));
        // The slider change is applied through the "Music" interaction and then kept with
        // "Accept".
        UIManager.Instance.GetComponent<Slider>("MusicSlider").value = 0.5f;
        Menu.OnSettingsScreenObjectInteraction("Music");
        Menu.OnSettingsScreenObjectInteraction("Accept");
        // The player ID is read before the reset, so a fresh one can be detected afterwards.
        string id = PlayerPrefs.GetString("ID");

        Restart();
        // After the restart the music source plays at volume 0.1, while the slider reloads at 0.5.
        Assert.Equal(0.1f, UIManager.Instance.GetComponent<AudioSource>("BackgroundMusic").volume, 3);
        Menu.OnHomeScreenObjectClick("Settings");
        Assert.True(TestGame.RunUntil(() => TestGame.State == GameStateEnum.SETTINGS, 5));
        Assert.Equal(0.5f, UIManager.Instance.GetComponent<Slider>("MusicSlider").value, 3);

        Menu.OnSettingsScreenObjectInteraction("Reset");
        // Reset goes through the generic confirm dialog, whose button is invoked directly.
        UIManager.Instance.GetComponent<Button>("GenericDialogConfirm").onClick.Invoke();
        TestGame.RunFor(0.1f);
        // After the reset the game comes back in BATTLE with a new ID, no stored music volume and
        // the tutorial mission uncompleted.
        Assert.True(TestGame.RunUntil(() => GameLogic.Instance && GameLogic.Instance.CanSaveGame && TestGame.State == GameStateEnum.BATTLE, 30));
        Assert.NotEqual(id, PlayerPrefs.GetString("ID"));
        Assert.False(PlayerPrefs.HasKey("MusicVolume"));
        Assert.False(MissionManager.Instance.HasCompletedMission("World", 0, 0, DifficultyTier.NORMAL));
    }
}
