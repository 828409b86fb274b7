/*
 * Checks game rules below the screens: lottery draws, the shop rotation, equipment ranks and
 * upgrades, and sealed money, mostly by calling game objects directly. Wallet snapshots the amount
 * of every ResourceType, so the effect of a draw is found by diffing two snapshots. Persistence is
 * checked by restarting with keepPlayer, and the shop rotation's expiry by moving
 * TestGame.Server.Now forward and restoring it in a finally block. The money test reaches Player's
 * non-public Resources field by reflection, changing it without going through the game's own
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuRuleTests
{
    static Player P => Player.Instance;

    /// <summary>
    /// Holds one entry per ResourceType value, each read through GetResource.
    /// </summary>
    static Dictionary<ResourceType, int> Wallet() =>
        Enum.GetValues(typeof(ResourceType)).Cast<ResourceType>().ToDictionary(r => r, r => P.GetResource(r));

    [Fact]
    public void LotteriesDrawOneItemFromTheirTableAndCollectIt()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        // A draw that pays a resource missing from this map throws on the lookup below, so an
        // unlisted reward also fails the test.
        var ranges = new Dictionary<ResourceType, (int, int)> { [ResourceType.GOLD] = (300, 600), [ResourceType.YELLOW] = (3, 5),
            [ResourceType.GREEN] = (3, 5), [ResourceType.RED] = (3, 5), [ResourceType.ORICHALCUM] = (3, 5) };
        var free = ShopDatabase.Instance.Get("FreeLotteryItem1");
        for (int i = 0; i < 40; i++)
        {
            var before = Wallet();
            free.Purchase();
            var gained = Wallet().Where(kv => kv.Value != before[kv.Key]).ToList();
            // Each of the 40 draws must change exactly one resource.
            Assert.Single(gained);
            var (min, max) = ranges[gained[0].Key];
            // Bounds are inclusive; for example, a gold draw must gain between 300 and 600.
            Assert.InRange(gained[0].Value - before[gained[0].Key], min, max);
        }

        // Sets gold to exactly 100000, enough for 40 draws at 2500 each, so the 41st purchase has
        // to fail.
        P.AddResources(ResourceType.GOLD, 40 * 2500 - P.GetResource(ResourceType.GOLD));
        int ranks = P.GetOwnedWeapons().Values.Sum(w => w.GetRank());
        var gold = ShopDatabase.Instance.Get("GoldLotteryItem1");
        for (int i = 0; i < 40; i++) Assert.True(gold.Purchase());
        Assert.False(gold.Purchase());
        // Every paid draw adds one weapon rank to the total across owned weapons.
        Assert.Equal(ranks + 40, P.GetOwnedWeapons().Values.Sum(w => w.GetRank()));

        // Add returns the table, so calls chain; with weights 1 and 0, all 20 draws must each
        // yield a single item, and it must be the gems item.
        var table = new IndependentLootTable().Add(new ResourcesLootItem(ResourceType.GEMS, 2), 1f).Add(new ResourcesLootItem(ResourceType.GOLD, 7), 0f);
        for (int i = 0; i < 20; i++) Assert.Equal(ResourceType.GEMS, Assert.IsType<ResourcesLootItem>(Assert.Single(table.Draw())).GetResourceType());
    }

    [Fact]
    public void ShopRotationIsKeptUntilItExpiresThenDrawnAnew()
    {
        TestGame.StartReturning();
        List<string> Rotation() => ShopDatabase.Instance.GetShopItems().Select(i => i.GetID()).Where(i => i.StartsWith("abilityRotation_")).OrderBy(i => i).ToList();
        TestGame.RunFor(1);
        var first = Rotation();
        // The shop offers three ability rotation items, sorted by ID so the lists compare
        // independent of shop order.
        Assert.Equal(3, first.Count);
        GameLogic.Instance.SaveGame();
        TestGame.RunFor(1);
        TestGame.StartIn(GameStateEnum.MISSIONS, true);
        Assert.Equal(first, Rotation());

        // Server.Now is a delegate; it is saved here and put back in finally so later tests see
        // the unshifted clock.
        var now = TestGame.Server.Now;
        try
        {
            // Two days ahead, the rotation must be drawn again with no item kept from the first
            // one.
            TestGame.Server.Now = () => now().AddDays(2);
            TestGame.StartIn(GameStateEnum.MISSIONS, true);
            Assert.True(TestGame.RunUntil(() => Rotation().Count == 3, 5));
            Assert.Empty(Rotation().Intersect(first));
            // Items outside the rotation pass; rotation items must report DisplayItem.
            Assert.All(ShopDatabase.Instance.GetShopItems(), i => Assert.True(!i.GetID().StartsWith("abilityRotation_") || i.DisplayItem()));
        }
        finally { TestGame.Server.Now = now; }
    }

    [Fact]
    public void UpgradesNeedRankAndTheirCostAndDuplicatesAtMaxRankAreRefunded()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        var rifle = P.GetOwnedWeapons()["CommonHuntingRifle1"];
        P.AddResources(ResourceType.ORICHALCUM, 1000);
        Assert.False(rifle.LevelUp());                                   // rank 1 caps the level at 1
        Assert.Equal(1000, P.GetResource(ResourceType.ORICHALCUM));
        new WeaponLootItem("CommonHuntingRifle1").Collect();
        new WeaponLootItem("CommonHuntingRifle1").Collect();
        // Each collected copy raises the rank, and two more ranks allow two level-ups, ending at
        // level 3.
        Assert.True(rifle.LevelUp());
        Assert.True(rifle.LevelUp());
        Assert.False(rifle.LevelUp());
        // The two level-ups cost 10 and then 25 orichalcum.
        Assert.Equal((3, 1000 - 10 - 25), (rifle.GetLevel(), P.GetResource(ResourceType.ORICHALCUM)));
        // 0.25 × 75 = 18.75, compared to three decimal places.
        Assert.Equal(0.25f * (10 + 25 + 40), rifle.GetDestroyRefunds()[ResourceType.ORICHALCUM], 3);

        // Seven more copies (i = 3 to 9) bring the rank from 3 to 10.
        for (int i = 3; i < 10; i++) new WeaponLootItem("CommonHuntingRifle1").Collect();
        Assert.Equal(10, rifle.GetRank());
        new WeaponLootItem("CommonHuntingRifle1").Collect();             // a fresh level-1 copy: refunded, not ranked
        // 965 is 1000 − 10 − 25; the copy collected past rank 10 adds 3 orichalcum.
        Assert.Equal((10, 965 + 3), (rifle.GetRank(), P.GetResource(ResourceType.ORICHALCUM)));

        var shot = P.GetOwnedAbilities().Values.Single(a => a.GetNameKey() == "ChargedShot");
        var cost = shot.GetResourceCosts();
        foreach (var c in cost) P.AddResources(c.GetResourceType(), c.GetAmount() - 1);
        // The extra copy adds a rank, so the level cap does not block the upgrade, but the one
        // missing unit of each cost does.
        new AbilityLootItem("ChargedShot").Collect();
        Assert.False(shot.CanAffordUpgrade());
        Assert.False(shot.LevelUp());
        foreach (var c in cost) P.AddResources(c.GetResourceType(), 1);
        Assert.True(shot.LevelUp());
        // The upgrade spent exactly the listed costs, leaving each of those resources at zero.
        Assert.All(cost, c => Assert.Equal(0, P.GetResource(c.GetResourceType())));
        for (int i = 2; i < 10; i++) new AbilityLootItem("ChargedShot").Collect();
        new AbilityLootItem("ChargedShot").Collect();
        // After eight more copies (i = 2 to 9) the ability is at max rank, so the next copy pays
        // back each cost's amount.
        Assert.All(cost, c => Assert.Equal(c.GetAmount(), P.GetResource(c.GetResourceType())));
    }

    [Fact]
    public void TamperedMoneyReadsAsNothingAndIsNotSaved()
    {
        TestGame.StartIn(GameStateEnum.BATTLE);
        P.AddResources(ResourceType.GEMS, 5);
        GameLogic.Instance.SaveGame();
        TestGame.RunFor(1);
        // Reads the non-public instance field named "Resources" and casts its value to Money.
        var money = (Money)typeof(Player).GetField("Resources", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(P);
        money.Add(ResourceType.GEMS, 1000);                              // edited behind the game's back
        // Once changed behind the game, the value reads as 0 instead of 1005, and HasResources
        // rejects even 1 gem.
        Assert.Equal(0, P.GetResource(ResourceType.GEMS));
        Assert.False(P.HasResources(new List<ResourceCost> { new ResourceCost(ResourceType.GEMS, 1) }));
        P.AddResources(ResourceType.GOLD, 10);                           // does not reseal
        Assert.Equal(0, P.GetResource(ResourceType.GOLD));
        GameLogic.Instance.SaveGame();
        // Saving is refused and the generic dialog shows the failure text.
        Assert.Equal("Your game could not be saved.", UIManager.Instance.GetComponent<UnityEngine.UI.Text>("GenericDialogDescription").text);

        TestGame.RunFor(1);
        TestGame.Start(true);
        Assert.True(TestGame.RunUntil(() => GameLogic.Instance && GameLogic.Instance.CanSaveGame));
        // The restart loads the last good save, with 5 gems and none of the gold added after the
        // tampering.
        Assert.Equal((5, 0), (P.GetResource(ResourceType.GEMS), P.GetResource(ResourceType.GOLD)));
    }
}
