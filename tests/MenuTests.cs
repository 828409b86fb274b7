using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static void StartReturning()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        MissionManager.Instance.GetProgress("World", DifficultyTier.NORMAL).Update(0, 1);
        GameLogic.Instance.SaveGame();
        TestGame.RunFor(1);
        TestGame.StartIn(GameStateEnum.MISSIONS, true);
    }
    static T[] Tiles<T>(string list) where T : Component => UIManager.Instance.Find(list).transform.Cast<Transform>().Select(t => t.GetComponent<T>()).ToArray();
    static void P(string s) => System.Console.WriteLine(s);

    [Fact]
    public void ExploreShop()
    {
        Application.logMessageReceived += (s, st, t) => { if (t != LogType.Log) System.Console.WriteLine("LOG " + t + " " + s + "\n" + st); };
        StartReturning();
        var mml = MainMenuLogic.Instance;
        var pl = Player.Instance;
        mml.OnMainMenuButtonClick("Shop");
        TestGame.RunFor(1);
        P("STATE " + TestGame.State);
        var tiles = Tiles<ShopObjectScript>("ShopList");
        P("tiles " + string.Join(",", tiles.Select(t => t.Item.GetID() + ":" + t.Item.GetCost() + ":" + t.Item.GetType().Name)));
        tiles.First(t => t.Item.GetID() == "GoldLotteryItem1").OnPointerClick(null);
        P("notenough " + UIManager.Instance.Find("NotEnoughCurrencyDialog").activeSelf);
        mml.CloseDialog("NotEnoughCurrencyDialog");
        pl.AddResources(ResourceType.GOLD, 3000);
        tiles.First(t => t.Item.GetID() == "GoldLotteryItem1").OnPointerClick(null);
        P("confirm " + UIManager.Instance.Find("ConfirmLotteryDialog").activeSelf);
        var before = pl.GetOwnedWeapons().Values.Select(w => w.GetNameKey() + w.GetRank()).ToList();
        mml.PurchaseItem(UIManager.Instance.Find("ConfirmLotteryDialog"));
        P("gold " + pl.GetResource(ResourceType.GOLD) + " weapons " + string.Join(",", pl.GetOwnedWeapons().Values.Select(w => w.GetNameKey() + w.GetRank())));
        TestGame.RunFor(1);
        P("STATE " + TestGame.State);
        TestGame.RunFor(3);
        P("result " + UIManager.Instance.Find("LotteryResultDialog").activeSelf + " holder " + UIManager.Instance.Find("LotteryResultHolder").transform.childCount);
        mml.OnShopObjectClick("CloseLotteryResult");
        TestGame.RunFor(1);
        P("STATE " + TestGame.State);
        var free = Tiles<ShopObjectScript>("ShopList").First(t => t.Item.GetID() == "FreeLotteryItem1");
        P("free expired " + free.Item.HasExpired());
        free.OnPointerClick(null);
        TestGame.RunFor(4);
        P("STATE " + TestGame.State + " free expired " + free.Item.HasExpired());
        mml.OnShopObjectClick("CloseLotteryResult");
        TestGame.RunFor(1);
        P("STATE " + TestGame.State);
    }

    [Fact]
    public void Explore()
    {
        Application.logMessageReceived += (s, st, t) => { if (t != LogType.Log) System.Console.WriteLine("LOG " + t + " " + s + "\n" + st); };
        StartReturning();
        var mml = MainMenuLogic.Instance;
        var pl = Player.Instance;
        new WeaponLootItem("CommonHuntingRifle1").Collect();
        new AbilityLootItem("ChargedShot").Collect();
        new WeaponLootItem("CommonBlueRifle1").Collect();
        mml.OnMainMenuButtonClick("Party");
        TestGame.RunFor(1);
        P("STATE " + TestGame.State);
        var tiles = Tiles<EquipmentObjectScript>("EquipmentList");
        P("tiles " + tiles.Length + " " + string.Join(",", tiles.Select(t => t?.Equipment?.GetNameKey())));
        tiles.First(t => t.Equipment.GetNameKey() == "CommonHuntingRifle1").OnPointerClick(null);
        mml.OnPartyScreenObjectClick("Upgrade");
        P("dialog " + UIManager.Instance.Find("ConfirmEquipmentUpgradeDialog").activeSelf);
        mml.OnPartyScreenObjectClick("UpgradeEquipment");
        var w = pl.GetOwnedWeapons()["CommonHuntingRifle1"];
        P("lvl " + w.GetLevel() + " rank " + w.GetRank() + " ori " + pl.GetResource(ResourceType.ORICHALCUM));
        pl.AddResources(ResourceType.ORICHALCUM, 30);
        mml.OnPartyScreenObjectClick("UpgradeEquipment");
        P("lvl " + w.GetLevel() + " rank " + w.GetRank() + " ori " + pl.GetResource(ResourceType.ORICHALCUM));
        mml.OnPartyScreenObjectClick("SwitchTab Abilities");
        TestGame.RunFor(0.2f);
        var atiles = Tiles<EquipmentObjectScript>("EquipmentList");
        P("atiles " + atiles.Length + " " + string.Join(",", atiles.Select(t => t?.Ability?.GetNameKey())));
        var ab = atiles.First(t => t.Ability.GetNameKey() == "ChargedShot").Ability;
        P("costs " + string.Join(",", ab.GetResourceCosts().Select(c => c.GetResourceType() + ":" + c.GetAmount())));
        foreach (var c in ab.GetResourceCosts()) pl.AddResources(c.GetResourceType(), c.GetAmount());
        atiles.First(t => t.Ability.GetNameKey() == "ChargedShot").OnPointerClick(null);
        mml.OnPartyScreenObjectClick("Upgrade");
        mml.OnPartyScreenObjectClick("UpgradeAbility");
        P("ab lvl " + ab.GetLevel() + " gold " + pl.GetResource(ResourceType.GOLD));
        mml.OnPartyScreenObjectClick("SwitchTab Weapons");
        TestGame.RunFor(0.2f);
        var blue = Tiles<EquipmentObjectScript>("EquipmentList").First(t => t.Equipment.GetNameKey() == "CommonBlueRifle1");
        blue.OnPointerClick(null);
        mml.OnPartyScreenObjectClick("Destroy");
        mml.OnPartyScreenObjectClick("DestroyEquipment");
        P("after destroy ori " + pl.GetResource(ResourceType.ORICHALCUM) + " owned " + string.Join(",", pl.GetOwnedWeapons().Keys));
        TestGame.RunFor(1);
        mml.OnMainMenuButtonClick("Missions");
        TestGame.RunFor(1);
        mml.OnMissionsScreenObjectClick("Battle 0");
        TestGame.RunFor(1);
        mml.OnPreparationObjectClick("Weapon 1");
        var wt = Tiles<WeaponLoadoutObjectScript>("SelectionHolder/Holder/List");
        P("wtiles " + wt.Length);
        wt[1].OnPointerClick(null);
        mml.OnPartyScreenObjectClick("UseEquipment");
        P("agent weapon " + pl.GetCurrentParty()[1].GetWeapon().GetNameKey());
        TestGame.RunFor(1);
    }
}
