/*
 * A shop entry that opens a loot table for free, at most once per cooldown period measured on
 * Time.realtimeSinceStartup. LastOpened and Cooldown together decide availability: the item is
 * available once the current time passes LastOpened plus Cooldown. Purchase restarts the cooldown
 * and draws the loot. It then records analytics, schedules a save, informs the server and prepares
 * the chest state. Finally it loads the chest scene with actions that switch to the chest state
 * and open the lottery result dialog with the drawn loot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FreeTimedLotteryItem : ShopItem
{
    private int Cooldown;
    private float LastOpened;
    private LootTable LotteryContent;
    private EquipmentRarity Rarity;

    public FreeTimedLotteryItem(string nameKey, int cooldown, LootTable lotteryContent, EquipmentRarity rarity) : base(nameKey)
    {
        Cooldown = cooldown;
        LotteryContent = lotteryContent;
        // Starting at minus the cooldown makes the item available at once. At time 0 the threshold
        // is -Cooldown + Cooldown = 0, and any later time is past it.
        LastOpened = -Cooldown;
        Rarity = rarity;
    }

    public override void ConfirmPurchase()
    {
        // The cooldown check lives here, while Purchase itself does not repeat it.
        if(Time.realtimeSinceStartup > LastOpened + Cooldown)
        {
            Purchase();
        }
    }

    public override bool Purchase()
    {
        // The cooldown restarts at the moment of purchase, before the loot is drawn.
        LastOpened = Time.realtimeSinceStartup;
        List<LootItem> loot = LotteryContent.DrawAndCollect();
        Analytics.Instance.GenericSendEvent("Purchase", "Free Timed Lottery", GetID(), 1, true);
        GameLogic.Instance.ScheduleSaveGame();
        ServerCommunication.Instance.PurchaseShopItem(GetID());
        MainMenuLogic.Instance.UpdateDisplayedNewCounts();
        ChestGameState.Instance.Init(loot, GameLogic.Instance.GameStateManager.CurrentState, ChestType.BASIC);

        GameLogic.Instance.LoadScene("ChestScene", true, new UnityAction(() =>
        {
            GameLogic.Instance.SetState(GameStateEnum.CHEST);
        }), new UnityAction(() =>
        {
            MainMenuLogic.Instance.OpenLotteryResultDialog(loot);
        }));
        return true;
    }

    public override string GetCostString()
    {
        return string.Empty;
    }

    public override int GetItemType()
    {
        return 1;
    }

    public override bool IsTimedItem()
    {
        return true;
    }

    public override string GetAvailableText()
    {
        if (HasExpired())
        {
            return TextManager.GetText("FreeTimedLotteryAvailableText");
        }
        else
        {
            return TextManager.GetText("FreeTimedLotteryUnavailableText");
        }
    }

    public override string GetAvailableTimer()
    {
        if (HasExpired())
        {
            return TextManager.GetText("FreeTimedLotteryAvailableText");
        }
        else
        {
            // Rounded seconds until the item is available again. With a 3600 second cooldown
            // opened at time 100 and the current time 1000, it shows 2700.
            string time = UIManager.SecondsToTimer(Mathf.RoundToInt(LastOpened - Time.realtimeSinceStartup + Cooldown));
            return string.Format(TextManager.GetText("SoldOutAbility"), time);
        }
    }

    /// <summary>
    /// Stores minus the given seconds, as if the item had been opened that long before startup.
    /// With a 3600 second cooldown and 600 seconds, it becomes available after 3000 seconds of
    /// runtime.
    /// </summary>
    public override void SetLastOpened(int seconds)
    {
        LastOpened = -seconds;
    }

    public override bool HasExpired()
    {
        return Time.realtimeSinceStartup > LastOpened + Cooldown;
    }

    public override EquipmentRarity GetRarity()
    {
        return Rarity;
    }

    public override Sprite GetIcon()
    {
        return ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/Icons/Shop/BasicChest1");
    }

    public override Sprite GetCostIcon()
    {
        return ResourceManager.Instance.LoadSprite("Textures/UI/atlas", "atlas_44");
    }

    public override bool CanPurchase()
    {
        return HasExpired();
    }
}
