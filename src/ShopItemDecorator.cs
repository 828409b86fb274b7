/*
 * Wraps another shop item and forwards each of its members to that item unchanged. Subclasses can
 * override only the members whose behaviour they change and inherit the rest.
 */
using UnityEngine;

public class ShopItemDecorator : IShopItem
{
    /// <summary>
    /// Every method forwards to this item, so it must be set for any call to work.
    /// </summary>
    protected IShopItem Parent;

    public ShopItemDecorator(IShopItem parent)
    {
        Parent = parent;
    }

    public virtual string GetName()
    {
        return Parent.GetName();
    }

    /// <summary>
    /// Unlike the other members, this one is not virtual. A call through a ShopItemDecorator
    /// reference always returns the wrapped item's description.
    /// </summary>
    public string GetDescription()
    {
        return Parent.GetDescription();
    }

    public virtual string GetNameKey()
    {
        return Parent.GetNameKey();
    }

    public virtual string GetID()
    {
        return Parent.GetID();
    }

    /// <summary>
    /// If the wrapped item's ConfirmPurchase calls its own Purchase, that call does not pass
    /// through an override of Purchase here.
    /// </summary>
    public virtual void ConfirmPurchase()
    {
        Parent.ConfirmPurchase();
    }

    public virtual bool Purchase()
    {
        return Parent.Purchase();
    }

    public virtual float GetCost()
    {
        return Parent.GetCost();
    }

    public virtual string GetCostString()
    {
        return Parent.GetCostString();
    }

    public virtual int GetItemType()
    {
        return Parent.GetItemType();
    }

    public virtual bool IsTimedItem()
    {
        return Parent.IsTimedItem();
    }

    public virtual string GetAvailableText()
    {
        return Parent.GetAvailableText();
    }

    public virtual string GetAvailableTimer()
    {
        return Parent.GetAvailableTimer();
    }

    public virtual void SetLastOpened(int seconds)
    {
        Parent.SetLastOpened(seconds);
    }

    public virtual void SetPurchased(bool purchased)
    {
        Parent.SetPurchased(purchased);
    }

    public virtual bool GetPurchased()
    {
        return Parent.GetPurchased();
    }

    public virtual bool HasExpired()
    {
        return Parent.HasExpired();
    }

    public virtual bool DisplayItem()
    {
        return Parent.DisplayItem();
    }

    public virtual bool CanPurchase()
    {
        return Parent.CanPurchase();
    }

    public virtual void DisplayRewards()
    {
        Parent.DisplayRewards();
    }

    public virtual Sprite GetCostIcon()
    {
        return Parent.GetCostIcon();
    }

    public virtual Sprite GetIcon()
    {
        return Parent.GetIcon();
    }

    public virtual ActiveAbilityTemplate GetAbilityTemplate()
    {
        return Parent.GetAbilityTemplate();
    }

    public virtual string GetPrefabName()
    {
        return Parent.GetPrefabName();
    }

    public virtual EquipmentRarity GetRarity()
    {
        return Parent.GetRarity();
    }
}
